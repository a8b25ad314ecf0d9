/*
 * Each frame turns this object to face the assigned transform.
 */
using UnityEngine;

public class LookAtTarg : MonoBehaviour
{
    [SerializeField] private Transform cameraRef;
 
    void Update()
    {
        transform.LookAt(cameraRef.position);
    }
}
