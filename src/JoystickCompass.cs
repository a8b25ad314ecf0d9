/*
 * Points this object along the Horizontal/Vertical input, tints the compass green outside a 0.05
 * dead zone, and stretches its z scale with input strength.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickCompass : MonoBehaviour
{
    [SerializeField] private Image compass;
    [SerializeField] private Vector3 angle;
    [SerializeField] private float angles;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 testInput = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        if (testInput.magnitude > 0.05f) // Check if movemnet
        {
            compass.color = Color.green;
            transform.LookAt(transform.position + testInput, -Vector3.forward);
            Debug.DrawRay(this.transform.position, testInput * 90, Color.green);
            
        }
        else
        {
            compass.color = Color.white; 
        }
        // Z scale is 0.5 at rest and 1 at full deflection on one axis; a (1,1) diagonal gives
        // about 1.21.
        Vector3 scale = new Vector3(1, 1, testInput.magnitude / 2 + 0.5f);
        transform.localScale = scale;
    }
}
