using UnityEngine;

/// <summary>
/// Has no behaviour; both methods are empty.
/// </summary>
public class Sentry_Brain : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
