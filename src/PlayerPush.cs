/*
 * While the configured button is held, a forward ray cast from one unit above the player picks a
 * rigidbody within 2.1 units, links it to the spring joint and pushes it with the player's walk
 * input. Releasing the button unlinks the body.
 */
using UnityEngine;

public class PlayerPush : MonoBehaviour
{
    [SerializeField]
    string InputButton;

    Vector3 pushPos;

    Vector3 colPoint;
    Vector3 pushDir;

    Rigidbody pushTarget;

    [SerializeField]
    SpringJoint joint;

    [SerializeField]
    float pushForce = 3;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Push(GetComponent<Player_Movement>().walkMovementResult);
    }
    public void Push2(Vector3 movementInput)
    {



    }
    public void Push(Vector3 movementInput)
    {
        RaycastHit hit;
        float pushRange = 1.1f + 1.0f;
        if (Input.GetButton(InputButton))
        {
            if (Physics.Raycast(transform.position + Vector3.up, transform.forward, out hit, pushRange))
            {
                // The first hit grabs the body. A hit on a different body, or on nothing with a
                // rigidbody while one is held, releases it, and only later frames that hit the
                // same body apply force.
                if(pushTarget == null && hit.rigidbody)
                {
                    pushTarget = hit.rigidbody;
                    joint.connectedBody = pushTarget;

                }
                else if(pushTarget != hit.rigidbody)
                {
                    NullPush();
                }
                else if(pushTarget != null)
                {

                    // The force is movementInput times pushForce, applied at the player's
                    // position; for example, input (0,0,1) with the default 3 pushes 3 units of
                    // force forward.
                    pushTarget.AddForceAtPosition(movementInput * pushForce, transform.position);
                }

            }
            else
            {
            }
        }
        else
        {
            NullPush();

        }

    }

    void NullPush()
    {
        pushTarget = null;
        joint.connectedBody = null;
    }
}
