/*
 * Each frame sets dirNum to 1, -1 or 0 for a target right of, left of, or in line with this
 * object's forward.
 */
using UnityEngine;

public class LeftRightTest : MonoBehaviour
{
    
    public Transform target;
    public float dirNum;

    void Update()
    {
        {
            Vector3 perp = target.position - this.transform.position;
            dirNum = AngleDir(this.transform.forward, perp, this.transform.up);
        }
    }

   float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // Forward crossed with right points up in Unity, so the sign of the dot with up gives the
        // side.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        
            if (dir > 0f)
            {
                return 1f;
            }
            else if (dir < 0f)
            {
                return -1f;
            }
            else
            {
                return 0f;
            }
    }
}
