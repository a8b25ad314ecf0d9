/*
 * Bobs an object around its starting local position along a curve while spinning it about world up
 * and its own right axis.
 */
using UnityEngine;

public class HoveringObject : MonoBehaviour
{
    private Vector3 posRef; 
   [SerializeField] private AnimationCurve hoverCurve;
   [SerializeField] private float SpinSpeed = 20;
   [SerializeField] private float rotateSpeed = 20;
    // Start is called before the first frame update
    void Start()
    {
        // Looping the curve makes the bob repeat as Time.time grows past its last key.
        hoverCurve.postWrapMode = WrapMode.Loop;
        posRef = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition = posRef + (Vector3.up * hoverCurve.Evaluate(Time.time));
        transform.RotateAround(transform.position, Vector3.up, SpinSpeed * Time.deltaTime);
        transform.RotateAround(transform.position, transform.right, rotateSpeed * Time.deltaTime);
    }
}
