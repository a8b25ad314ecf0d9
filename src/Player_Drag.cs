/*
 * Lets the player pick and push a nearby Pushable, and moves an attached Rigidbody with the walk
 * input. Each PlayerUpdate, unless the hand is disabled, the push button takes the chosen target
 * through IntractStart, IntractUpdate while IntractValid holds, and IntractEnd on release or when
 * it turns invalid. Only while no push is under way does it rescan a box and reselect a target.
 * Attach, Push and Dettach share currentTarget and the looping drag audio.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player_Drag : PlayerUpdates 
{
    [SerializeField] private Rigidbody currentTarget;
    [SerializeField] private Player_Movement playerScript;
    [SerializeField] float moveMult = 2;
    [SerializeField] float range = 1;
    private Vector3 pivotPoint;

    private float currentSpeed;
    private float currentRange;

    [SerializeField] private Pushable targetObject;
    [SerializeField] private List<Pushable> targetList;

    [SerializeField] private Vector3 selectRange;
    [SerializeField] private Vector3 selectCenter;

    private string pushButton = "Push";

    /// <summary>
    /// Set on press and cleared on release or when the target turns invalid; while set, the target
    /// is kept instead of rescanned.
    /// </summary>
    bool actionHappening = false;

    [SerializeField] bool handDisabled = false;
    [SerializeField] SelectedObjedDisplay objDisplay;

    [SerializeField] AudioClip dragAudio;
    AudioSource audio;
    /// <summary>
    /// Inspector volume read at Start, used as the full-input volume in Push.
    /// </summary>
    float volumeMult;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        volumeMult = audio.volume;
    }

    public override void PlayerUpdate()
    {
        if (!handDisabled)
        {
            if (targetList.Count > 0)
            {
                if (targetObject != null)
                {
                    if (Input.GetButtonDown(pushButton))
                    {
                        actionHappening = true;
                        targetObject.IntractStart();
                        objDisplay.ClearObject();
                    }
                    else if (Input.GetButton(pushButton) && actionHappening)
                    {
                        // Checked each held frame; once invalid the push ends and targetObject is
                        // cleared so the next scan can pick another.
                        if (targetObject.IntractValid())
                        {
                            targetObject.IntractUpdate();
                        }
                        else
                        {
                            targetObject.IntractEnd();
                            objDisplay.ClearObject();
                            actionHappening = false;
                            Debug.Log("End Push");
                            targetObject = null;
                        }
                    }
                    else if (Input.GetButtonUp(pushButton) && actionHappening)
                    {
                        targetObject.IntractEnd();
                        objDisplay.ClearObject();
                        actionHappening = false;
                    }
                    else if (targetObject.CheckValid() && targetObject.SelectionVisual != null)
                    {
                        objDisplay.NewObject(targetObject.SelectionVisual);
                    }
                    else
                    {
                        objDisplay.ClearObject();
                    }
                }
                else
                {
                    // No target (a destroyed one): no push can go on, and the scan below picks again.
                    actionHappening = false;
                    objDisplay.ClearObject();
                }
            }
            else
            {
                objDisplay.ClearObject();
            }

            if (!actionHappening)
            {

                GetIntratables();

                if (targetList.Count > 0)
                {
                    FindClosest();
                }
                else
                {
                    targetObject = null;
                }
            }
        }
    }

    void GetIntratables()
    {
        // OverlapBox takes half extents, so the box is twice selectRange, centred at selectCenter
        // in local space and turned with the player.
        Collider[] checkObjs = Physics.OverlapBox(transform.TransformPoint(selectCenter), selectRange, transform.rotation);
        targetList.Clear();
        foreach (Collider collider in checkObjs)
        {
            if (collider.GetComponent<Pushable>())
            {
                Pushable interactComp = collider.GetComponent<Pushable>();
                if (interactComp.CheckValid())
                {
                    targetList.Add(interactComp);
                }
            }
        }
    }

    void FindClosest()
    {
        Pushable returnVal = null;
        float dist = float.PositiveInfinity;
        for (int i = 0; i < targetList.Count; i++)
        {
            Vector3 pos = targetList[i].transform.position - transform.position;
            pos.y = transform.position.y;
            // With an upright player this equals the target's offset along the player's right
            // axis, so the smallest value is nearest the line straight ahead or behind: one unit
            // right gives 1, two units ahead gives 0 and wins.
            float Closeness = Mathf.Abs(AngleDir(transform.forward, pos, transform.up));
            Debug.DrawRay(transform.position, pos, Color.blue);
            Debug.DrawRay(transform.position + pos, Vector3.up * Closeness, Color.blue);
            if (Closeness < dist)
            {
                dist = Closeness;
                returnVal = targetList[i];
            }
        }
        targetObject = returnVal;
    }

    /// <summary>
    /// Signed area of fwd and targetDir about up: the sine of their angle times their lengths,
    /// positive when targetDir lies to the right of fwd.
    /// </summary>
    float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        return dir;
    }

    /// <summary>
    /// Acts only while Attach has set a target; each call restarts the loop if stopped, sets volume
    /// from input size, holds the player's facing for another half second, and moves the body along
    /// the normalized walk input.
    /// </summary>
    public void Push()
    {
        if (currentTarget != null)
        {
            if (!audio.isPlaying)
            {
                audio.Play();
                audio.loop = true;
            }

            Vector3 input = playerScript.walkMovementResult;
            playerScript.FrezzeRot();

            // For example, volumeMult 0.8 and a half-tilted stick (magnitude 0.5) give volume 0.4.
            audio.volume = input.magnitude * volumeMult;
                

            // Past currentRange the body stays attached but is no longer moved; at currentSpeed 2
            // and 60 frames a second each call moves it about 0.033 units.
            if (Vector3.Distance(currentTarget.transform.position, transform.position) < currentRange)
            {
                currentTarget.MovePosition(currentTarget.transform.position + (input.normalized * currentSpeed * Time.deltaTime));
            }
            
        }
        else
        {
            if (audio.isPlaying)
            {
                audio.Stop();
            }
        }
    }

    /// <summary>
    /// Zero arguments fall back to the inspector defaults, so Attach(rb, 0, 0) uses moveMult 2 and
    /// range 1 unless changed.
    /// </summary>
    public void Attach(Rigidbody rb, float NewSpeed, float NewRange)
    {
        audio.Play();
        audio.loop = true;
        currentTarget = rb;
        pivotPoint = transform.InverseTransformPoint(currentTarget.position);
        if (NewSpeed != 0f)
        {
            currentSpeed = NewSpeed;
        }
        else
        {
            currentSpeed = moveMult;
        }
        if (NewRange != 0f)
        {
            currentRange = NewRange;
        }
        else
        {
            currentRange = range;
        }
    }

    public void Dettach(Rigidbody rb)
    {
        currentTarget = null;
        audio.loop = false;
        audio.Stop();
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.gray;
        Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale);
        Gizmos.matrix = rotationMatrix;
        Gizmos.DrawWireCube(selectCenter, selectRange * 2);
    }
}
