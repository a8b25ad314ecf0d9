using UnityEngine;

/// <summary>
/// Mirrors the mode Sentry_Agent writes each frame into one animator bool: idleState is true only
/// in Idle.
/// </summary>
public class Sentry_Animations : MonoBehaviour
{
    public AIModes mode;
    [SerializeField] private Animator anim;
    [SerializeField] private string idleState;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (mode == AIModes.Idle) { InIdle(); }
        else { LeaveIdle(); }
    }
    public void InIdle()
    {
        if (idleState != null)
        {
            anim.SetBool(idleState, true);
        }
    }
    public void LeaveIdle()
    {
        if (idleState != null)
        {
            anim.SetBool(idleState, false);
        }
    }
}
