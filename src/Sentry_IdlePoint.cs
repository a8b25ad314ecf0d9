/*
 * Steps this transform through a loop of idle poses. Start snaps it to the pose at currentPoint.
 * Each CurrentPointReached call waits that index's idleWait seconds, then advances, wrapping to
 * zero after the last pose, and snaps there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sentry_IdlePoint : MonoBehaviour
{
    [SerializeField]
    Transform[] idleTargets;
    [SerializeField]
    float[] idleWait;
    bool waiting;
    [SerializeField]
    int currentPoint;
    // Start is called before the first frame update
    void Start()
    {
        if (idleTargets.Length > 0)
        {
            transform.position = idleTargets[currentPoint].position;
            transform.rotation = idleTargets[currentPoint].rotation;
        }

    }

   public void CurrentPointReached()
    {
        if (idleTargets.Length > 0)
        {
            // The waiting flag stops repeated calls during a wait from starting extra coroutines.
            if (!waiting)
            {
                StartCoroutine("WaitAtSpot");
            }

        
        }
    }
    IEnumerator WaitAtSpot()
    {
        waiting = true;
        // idleWait needs an entry for every index of idleTargets.
        yield return new WaitForSeconds(idleWait[currentPoint]);
        if (currentPoint < idleTargets.Length - 1)
        {
            currentPoint = currentPoint + 1;

        }
        else
        {
            currentPoint = 0;
        }
        transform.position = idleTargets[currentPoint].position;
        transform.rotation = idleTargets[currentPoint].rotation;
        waiting = false;
    }
    public void LeavingIdle()
    {
       
    }
}
