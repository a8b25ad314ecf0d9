/*
 * Each frame turns this object to face the main camera found in Awake.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
    [SerializeField] private Transform cameraRef;
 
    void Awake()
    {
        cameraRef = Camera.main.transform;
    }
    void Update()
    {
        transform.LookAt(cameraRef.position);
    }
}
