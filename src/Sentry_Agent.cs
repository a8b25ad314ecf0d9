/*
 * Drives an agent on a NavMeshAgent through a mode switch: it walks to idle points, detours to
 * points of interest, grows alarmed while its sight component reports a monster or dopple, and can
 * faint or react to another's faint. Each Update reads sight through CheckVision before running
 * the current mode, and modes mostly switch by setting mode for later frames. Timed reactions run
 * as coroutines started by name, guarded by flags so each starts once, and end in ReturnToIdle.
 * After the FinalPanic event Update skips the switch and, unless fainted, only runs toward endPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class Sentry_Agent : MonoBehaviour
{
    [SerializeField] private AIModes mode;
    private NavMeshAgent agent;
    [SerializeField] private Sentry_IdlePoint idlePoint;
    private Vector3 searchPoint;
    private Vector3 targetPoint;
    private bool movingToPoint;
    [SerializeField] private Animator anim;
    [SerializeField] private Text aiPrompt;
    public bool fainted;
    PanicMeter panic;
    Sentry_Animations subAnim;
    [SerializeField] private AudioSource audio;
    //P.O.I.
    private float pointOfIntrestCount;
    /// <summary>
    /// Set true synchronously when FrightReaction starts, so the Fright case starts it once;
    /// ReturnToIdle clears it again.
    /// </summary>
    private bool playFright = false;
    private bool playFaintReact = false;
    [SerializeField] private Sentry_Sight sentrySences;
    private bool monsterSeen = false;
    private bool doppleSeen = false;
    [SerializeField] private AI_IntrestPoint CurrentPOI;
    /// <summary>
    /// Random 0..observeRandomRange subtracted from a POI's stop distance, so each visit stops at a
    /// slightly different range.
    /// </summary>
    [SerializeField] private float currentObserveRandom;
    [SerializeField] private ParticleSystem faintParticles;
    [SerializeField] private Faint_Signal faintSignal;
    [SerializeField] private Sentry_DoppleRef dopRef;
    [SerializeField] private bool endTriggered = false;
    [SerializeField] private Transform panicTarget;
    Vector3 endPos;
    [Header("Basic Settings")]
    [SerializeField] private float baseSpeed = 1;
    [SerializeField] private float turnSpeed = 1;
    [Header("PanicAmount")]
    [SerializeField] private float panicA_fright = 12;
    [SerializeField] private float panicA_dopple = 22;
    [SerializeField] private float panicA_faint = 32;
    
    
    /// <summary>
    /// Seconds of continued sighting, accumulated in detectingCount, before Detecting turns into
    /// Fright.
    /// </summary>
    private float detectingLeeway = 1.25f;
    [SerializeField] private float observeRandomRange = 1;

    /// <summary>
    /// Rises while something is seen and falls while not; Detecting gives up below -0.5, so a count
    /// of 0.8 needs 1.3 unseen seconds before the agent moves on.
    /// </summary>
    private float detectingCount = 1;

    // Start is called before the first frame update
    void Start()
    {
        mode = AIModes.Idle;
        agent = GetComponent<NavMeshAgent>();
        panic = FindObjectOfType<PanicMeter>();
        subAnim = GetComponent<Sentry_Animations>();
        audio = GetComponent<AudioSource>();

        anim.SetFloat("IdleSpeed", Random.Range(0.1f, 1.9f));
    }

    // Update is called once per frame
    void Update()
    {
        if (!endTriggered)
        {
            subAnim.mode = mode;
            anim.SetFloat("Speed", agent.velocity.magnitude);
            // Sight is read before the switch, so every mode below acts on this frame's
            // monsterSeen, doppleSeen and searchPoint.
            CheckVision();

            switch (mode)
            {
                case AIModes.Idle:
                    agent.SetDestination(idlePoint.transform.position);
                    agent.speed = baseSpeed;
                    // movingToPoint is true only while travelling, so CurrentPointReached fires
                    // once per arrival rather than every frame at the point.
                    if (agent.remainingDistance > agent.stoppingDistance)
                    {
                        movingToPoint = true;
                        agent.SetDestination(idlePoint.transform.position);
                    }
                    else
                    {
                        if (movingToPoint)
                        {
                            idlePoint.CurrentPointReached();
                            movingToPoint = false;
                        }
                        //if something else happened, set moving to point false and rotate towards point instead
                        RotateTowards(idlePoint.transform.position + idlePoint.transform.forward);
                    }


                    if (monsterSeen || doppleSeen)
                    {
                        agent.SetDestination(this.transform.position);
                        detectingCount = 0;
                        if (!audio.isPlaying) { audio.Play();}
                        mode = AIModes.Detecting;
                    }
                    // Checked after the sighting test, so a pending point of interest overrides a
                    // switch to Detecting made this frame; POITravel repeats the sighting test
                    // itself.
                    if (CurrentPOI != null) { mode = AIModes.POITravel; }
                    break;
                case AIModes.Detecting:
                    RotateTowards(searchPoint);
                    if (monsterSeen || doppleSeen)
                    {
                        detectingCount += Time.deltaTime;
                        aiPrompt.text = "?";
                        // Starting from zero, a continuous sighting frightens the agent after just
                        // over 1.25 seconds.
                        if (detectingCount > detectingLeeway)
                        {
                            detectingCount = 0;
                            mode = AIModes.Fright;
                        }
                    }
                    else
                    {
                        detectingCount -= Time.deltaTime;
                        if (detectingCount < -0.5f)
                        {
                            if (CurrentPOI != null) { mode = AIModes.POITravel; }
                            else ReturnToIdle();
                        }
                    }
                    break;
                case AIModes.Fright:
                    if (!playFright)
                    {
                        // Started by name so TriggerFaint can stop it with StopCoroutine(string);
                        // playFright keeps it from starting again while it runs.
                        StartCoroutine("FrightReaction");
                    }
                    if (fainted)
                    {
                        mode = AIModes.Faint;
                    }
                    break;
                case AIModes.Faint:
                    break;
                case AIModes.ReactToFaint:
                    RotateTowards(searchPoint);
                    if (!playFaintReact) { StartCoroutine("FaintReaction"); }

                    break;
                case AIModes.POITravel:
                    // Handles both a POI that was never set and one whose GameObject got
                    // deactivated while the agent was on its way.
                    if (CurrentPOI == null || !CurrentPOI.gameObject.activeSelf)
                    {
                        CurrentPOI = null;
                        ReturnToIdle();
                        break;
                    }
                    agent.SetDestination(CurrentPOI.positionPoint.position);
                    agent.speed = baseSpeed;

                    // Adding the random offset shrinks the stop radius: with stopDis 3 and an
                    // offset of 0.5 the agent switches to observing once within 2.5 units, and an
                    // offset of at least stopDis can never be met.
                    if (Vector3.Distance(this.transform.position, CurrentPOI.positionPoint.position) + currentObserveRandom < CurrentPOI.stopDis)
                    {
                        Debug.Log("Reached Point Of Intrest Range - Observe Point Of Intrest");
                        agent.SetDestination(CurrentPOI.positionPoint.position);
                        if (!audio.isPlaying) { audio.loop = false; audio.Play(); }
                        mode = AIModes.POIObserve;
                    }
                    // Tested after the arrival check, so a sighting wins over starting to observe
                    // in the same frame.
                    if (monsterSeen || doppleSeen)
                    {
                        agent.SetDestination(this.transform.position);
                        detectingCount = 0;
                        if (!audio.isPlaying) { audio.loop = false; audio.Play(); }
                        mode = AIModes.Detecting;
                    }
                    break;
                case AIModes.POIObserve:
                    // Starts at lingerTime and is refreshed by KeepIntrest; when it runs out or the
                    // POI is gone, it is dropped and the check below returns to Idle in the same frame.
                    if (pointOfIntrestCount > 0 && CurrentPOI != null)
                    {
                        agent.SetDestination(this.transform.position);
                        aiPrompt.text = "What?";
                        RotateTowards(CurrentPOI.lookPoint.position);
                        pointOfIntrestCount -= Time.deltaTime;
                    }
                    else
                    {
                        Debug.Log("Point Of Intrest Ended");
                        CurrentPOI = null;
                    }
                    if (monsterSeen || doppleSeen)
                    {
                        agent.SetDestination(this.transform.position);
                        detectingCount = 0;
                        aiPrompt.text = string.Empty;
                        if (!audio.isPlaying) { audio.loop = false; audio.Play(); }
                        mode = AIModes.Detecting;
                    }

                    if (CurrentPOI == null || !CurrentPOI.gameObject.activeSelf)
                    {
                        CurrentPOI = null;
                        ReturnToIdle();
                    }
                    break;

            }
        }
        else if (!fainted)
        {
            agent.SetDestination(endPos);
            Debug.DrawRay(agent.destination, Vector3.up * 11, Color.white);
            anim.SetFloat("Speed", agent.velocity.magnitude);
        }
    }

    IEnumerator FrightReaction()
    {
        playFright = true;
        CurrentPOI = null;
        if (doppleSeen)
        {
            panic.AddPaincOneShot(panicA_dopple);
            aiPrompt.text = "ME?!";
        }
        else
        {
            panic.AddPaincOneShot(panicA_fright);
            aiPrompt.text = "AHH!";
        }
        anim.SetTrigger("Fright");
        yield return new WaitForSeconds(3);
        aiPrompt.text = string.Empty;
        playFright = false;
        ReturnToIdle();
    }
    IEnumerator FaintReaction()
    {
        agent.speed = 0;
        playFaintReact = true;
        anim.SetTrigger("PhoneCall");
        aiPrompt.text = "999";
        yield return new WaitForSeconds(2f);
        aiPrompt.text = "Someone Collapsed";
        yield return new WaitForSeconds(1f);
        aiPrompt.text = "Thank You";
        yield return new WaitForSeconds(1f);
        playFaintReact = false;
        // Idle sets agent.speed to baseSpeed every frame, so this fixed 1 lasts only until Idle
        // runs.
        agent.speed = 1;
        ReturnToIdle();
    }

    /// <summary>
    /// Clears the prompt, detection count, fright guard and both points, but leaves CurrentPOI, so
    /// Idle moves straight on to any pending point of interest.
    /// </summary>
    void ReturnToIdle()
    {
        aiPrompt.text = string.Empty;
        detectingCount = 0;
        playFright = false;
        searchPoint = Vector3.zero;
        targetPoint = Vector3.zero;
        mode = AIModes.Idle;
    }

    public void CheckVision()
    {
        // Both flags are passed by ref to the sight component; searchPoint only changes while one
        // is set, so after a loss it keeps the last seen position.
        sentrySences.GetVision(ref monsterSeen, ref doppleSeen);
        if (monsterSeen || doppleSeen)
        {
            searchPoint = sentrySences.GetPosUpdate();
        }
    }

    /// <summary>
    /// fainted guards this so panic and effects apply once. Sight is disabled and any running
    /// fright or phone call is stopped. Faint mode does nothing per frame, so the bystander stays put.
    /// </summary>
    public void TriggerFaint()
    {
        if (!fainted)
        {
            agent.speed = 0;
            audio.volume = 0;
            sentrySences.enabled = false;
            // StopCoroutine with a string only stops coroutines started with the same name string,
            // which is how Update starts both reactions.
            StopCoroutine("FrightReaction");
            StopCoroutine("FaintReaction");
            fainted = true;
            panic.AddPaincOneShot(panicA_faint);
            mode = AIModes.Faint;
            aiPrompt.text = string.Empty;

            anim.SetTrigger("Faint");
            faintSignal.gameObject.SetActive(true);
            faintSignal.TriggerIntialNoise();
        }
    }

    public void SeeFainted(Vector3 LookPoint)
    {
        if (!fainted)
        {
            searchPoint = LookPoint;
            mode = AIModes.ReactToFaint;
        }
    }

    public void PointOfIntrest(AI_IntrestPoint POI)
    {
        if (POI != CurrentPOI)
        {
            audio.Play();
            CurrentPOI = POI;
            pointOfIntrestCount = CurrentPOI.lingerTime;
            currentObserveRandom = Random.Range(0, observeRandomRange);
            // Switching from one POI to another while observing sends the agent back to travel;
            // from Idle the new POI is picked up by the Idle case.
            if (mode == AIModes.POIObserve) { mode = AIModes.POITravel; }
        }
    }
    /// <summary>
    /// Returns false for any POI but the current one; for the current one it resets the countdown
    /// to lingerTime, keeping the agent observing.
    /// </summary>
    public bool KeepIntrest(AI_IntrestPoint POI)
    {
        if (POI != CurrentPOI)
        {
            return false;
        }
        else
        {
            pointOfIntrestCount = CurrentPOI.lingerTime;
        }

        return true;
    }
    void RotateTowards(Vector3 target)
    {
        Vector3 direction = (target - this.transform.position).normalized;
        direction.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * turnSpeed);
    }

    /// <summary>
    /// Joins the start, the path corners and the target into one array and draws each consecutive
    /// pair in green, e.g. 3 corners give 5 points and 4 lines; with the agent disabled only the
    /// straight start-to-target line is drawn.
    /// </summary>
    void DrawPath(Vector3 TargetPos)
    {
        NavMeshPath path = new NavMeshPath();
        if (agent.enabled) { agent.CalculatePath(TargetPos, path); }

        Vector3[] allWaypoint = new Vector3[path.corners.Length + 2];
        allWaypoint[0] = this.transform.position;
        allWaypoint[allWaypoint.Length - 1] = TargetPos;

        for (int i = 0; i < path.corners.Length; i++)
        {
            allWaypoint[i + 1] = path.corners[i];
        }
        float totalDistance = 0f;

        for (int i = 0; i < allWaypoint.Length - 1; i++)
        {
            totalDistance += Vector3.Distance(allWaypoint[i], allWaypoint[i + 1]);
            Debug.DrawLine(allWaypoint[i], allWaypoint[i + 1], Color.green);
        }
    }
    public void FaintVanish()
    {
        StartCoroutine("Fade");
    }

    IEnumerator Fade()
    {
        yield return new WaitForSeconds(3f);
        faintParticles.Play();
        // Unparenting keeps the particles alive when this GameObject is deactivated a second
        // later.
        faintParticles.transform.parent = null;
        dopRef.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        // Deactivation runs OnDisable, which unsubscribes from FinalPanic; the object is also
        // parked 11 units below the origin.
        gameObject.SetActive(false);
        transform.position = -Vector3.up * 11;
    }

    /// <summary>
    /// Invoked through the FinalPanic event; every agent sets endTriggered, but only conscious ones
    /// pick a speed factor and a run target.
    /// </summary>
    void FinalPanic()
    {
        endTriggered = true;
        if (!fainted)
        {
            float animspeeder = Random.Range(0.9f, 1.4f);
            anim.speed = animspeeder;
            agent.speed = agent.speed * animspeeder;
            anim.SetBool("Panic", true);
            // Random.Range with int arguments excludes the maximum, so the target lies -32 to 31
            // units along panicTarget's right axis.
            endPos = panicTarget.position + panicTarget.right * Random.Range(-32, 32);
            agent.SetDestination(endPos);
        }
    }

    private void OnEnable()
    {
        EventManager.StartListening("FinalPanic", FinalPanic);
    }
    private void OnDisable()
    {
        EventManager.StopListening("FinalPanic", FinalPanic);
    }
}
