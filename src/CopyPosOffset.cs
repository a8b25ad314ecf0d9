using UnityEngine;

public class CopyPosOffset : MonoBehaviour
{
    [SerializeField] private Transform target;
    private Vector3 lastPos;
    [SerializeField] private Vector3 offset;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Snaps exactly onto target every frame; offset only feeds lastPos, which is used only for
        // this debug ray.
        Debug.DrawRay(target.position, (target.position - lastPos).normalized, Color.white);
        transform.position = target.position;
        lastPos = transform.position + offset;
    }
}
