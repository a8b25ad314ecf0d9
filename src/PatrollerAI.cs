/*
 * Runs a guard on a NavMeshAgent through a mode switch: it holds at a patrol point, investigates
 * positions given to HearNoise, and stops to face the player once a raycast inside its view cone
 * succeeds. Update runs the mode first and LookOutForTarget after it, so modes act on the previous
 * frame's sighting. searchPos carries the noise or last-seen position, and playAnim coordinates
 * the timed prompt coroutines with the NewPrompt and Search modes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class PatrollerAI : MonoBehaviour
{
    [SerializeField] private AIModes mode;
    [SerializeField] private NavMeshAgent agent;

    [SerializeField] private Transform targetPoint;
    [SerializeField] private bool movingToPoint;
    [Header("Search and Destory")]
    [SerializeField] private LayerMask eyeMask;
    /// <summary>
    /// Vector3.zero means nothing pending, so Idle ignores a noise exactly at the world origin.
    /// </summary>
    private Vector3 searchPos;
    private Vector3 targetLocation;

    [SerializeField] private Transform playerPos;
    [SerializeField] private Transform hitResult;
    [SerializeField] private bool playerNear;
    [SerializeField] private bool playerSighted;
    [SerializeField] private float rotSpeed = 1;
    [SerializeField] private float viewRange = 5;
    /// <summary>
    /// Half-angle in degrees against Vector3.Angle, so 45 gives a 90-degree cone.
    /// </summary>
    [SerializeField] private float fov = 45;
    [SerializeField] private float moveSpeed = 1;

    [SerializeField] private Animator anim;
    [SerializeField] private AudioSource audio;
    [SerializeField] private AudioClip[] sounds;

    private float modeCountdown;
    /// <summary>
    /// PlayAnimTrig progress: 0 not started, 1 playing, 2 finished and waiting to be consumed by
    /// the calling mode.
    /// </summary>
    [SerializeField] private int playAnim;
    [SerializeField] private float[] audioPitch;
    [SerializeField] private float[] audioVol;
    [SerializeField] private Text promptText;

    void Awake()
    {
        audio = GetComponent<AudioSource>();
        agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(targetPoint.position);
    }

    // Update is called once per frame
    void Update()
    {
        switch (mode)
        {
            case AIModes.Idle:
                agent.speed = moveSpeed;
                CheckForPlayer();
                // Checked after CheckForPlayer, so a pending noise replaces an Attack switch made
                // in the same frame.
                if (searchPos != Vector3.zero)
                {
                    mode = AIModes.NewPrompt;
                    
                }
                // While travelling the destination is re-sent every frame, so a moving patrol
                // point is followed; on arrival the guard eases round to face along the point's
                // forward axis.
                if (agent.remainingDistance > agent.stoppingDistance)
                {
                    movingToPoint = true;
                    agent.SetDestination(targetPoint.position);
                }
                else
                {
                    //if something else happened, set moving to point false and rotate towards point instead
                    movingToPoint = false;
                    RotateTowards(targetPoint.position + targetPoint.forward);
                }
                break;
            case AIModes.Patrol:
                CheckForPlayer();
                break;
            case AIModes.NewPrompt:
                agent.speed = 0;
                CheckForPlayer();
                targetLocation = searchPos;
                agent.SetDestination(targetLocation);
                // Called every frame until playAnim is 2; later coroutines see playAnim 1 and exit
                // at once, so only the first one acts.
                if (playAnim != 2)
                {
                    StartCoroutine(PlayAnimTrig("Prompt", 2f, 0f, "!", 0));

                }
                else
                {
                    playAnim = 0;
                    agent.speed = moveSpeed;
                    modeCountdown = 1;
                    mode = AIModes.Search;
                }
                break;
            case AIModes.Search:
                CheckForPlayer();
                // While en route the prompt state is reset, so a fresh 'Search' prompt plays on
                // arrival.
                if (agent.remainingDistance > agent.stoppingDistance)
                {
                    agent.speed = moveSpeed;
                    modeCountdown = 1f;
                    playAnim = 0;
                }
                else
                {
                    if (playAnim != 2)
                    {
                        StartCoroutine(PlayAnimTrig("Search", 3f, 0f, "?", 1));
                    }
                    else
                    {
                        playAnim = 0;
                        agent.speed = moveSpeed;
                        ReturnToIdle();

                    }

                }
                break;
            case AIModes.Attack:
                // While sighted the countdown stays at 1 and the last-seen position follows the
                // player.
                if (playerSighted)
                {
                    anim.SetBool("AttackMode", true);
                    modeCountdown = 1;
                    searchPos = playerPos.position;
                    RotateTowards(searchPos);
                }
                else
                {
                    RotateTowards(searchPos);
                    // Counting down from 1 keeps the guard facing the last-seen spot for about one
                    // second after losing sight, then it walks there in Search mode.
                    if (modeCountdown > 0)
                    {
                        modeCountdown -= Time.deltaTime;
                    }
                    else
                    {
                        anim.SetBool("AttackMode", false);
                        targetLocation = searchPos;
                        agent.SetDestination(targetLocation);
                        playAnim = 0;
                        modeCountdown = 1;
                        mode = AIModes.Search;
                    }
                }
                break;
        }

        LookOutForTarget();
        anim.SetFloat("Speed", agent.velocity.magnitude);
    }
    void CheckForPlayer()
    {
        if (playerSighted)
        {
            MoveToAttack();
        }
        
    }
    /// <summary>
    /// Stops the agent by targeting its own position; Attack doesn't call CheckForPlayer, so the
    /// sighting sound plays once per entry.
    /// </summary>
    void MoveToAttack()
    {
        targetLocation = this.transform.position;
        agent.SetDestination(targetLocation);
        modeCountdown = 1;
        agent.speed = moveSpeed;
        PlayAudio(2);
        mode = AIModes.Attack;
    }
    void ReturnToIdle()
    {
        searchPos = Vector3.zero;
        targetLocation = targetPoint.position;
        agent.SetDestination(targetLocation);
        agent.speed = moveSpeed;
        playAnim = 0;
        mode = AIModes.Idle;
    }
    /// <summary>
    /// Slerps a Time.deltaTime * rotSpeed fraction of the remaining turn each frame, about 1/60 at
    /// rotSpeed 1 and 60 fps; the direction keeps its vertical part, so the guard can tilt.
    /// </summary>
    void RotateTowards(Vector3 target)
    {
        Vector3 direction = (target - this.transform.position).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * rotSpeed);
    }

    void LookOutForTarget()
    {
        RaycastHit hit;
        // Aimed from one unit above the pivot; the first eyeMask hit within viewRange must be the
        // player itself.
        Vector3 view = playerPos.position - (this.transform.position + Vector3.up);
        if (Physics.Raycast(this.transform.position + Vector3.up, view, out hit, viewRange, eyeMask))
        {
            hitResult = hit.transform;
            if (hit.transform == playerPos)
            {
                playerNear = true;
                Debug.DrawRay(this.transform.position + Vector3.up, view.normalized * viewRange, Color.yellow);
                //making sure we dont get false positive by using the transform's height incast the forward axis is wront
                view.y = transform.forward.y;
                // With the view flattened to forward's height, an angle below fov takes the early
                // return and keeps playerSighted true.
                if (Vector3.Angle(this.transform.forward, view) < fov)
                {
                    playerNear = true;
                    playerSighted = true;
                    return;
                }
                else
                {
                    playerNear = false;
                }
            }
            else
            {
                Debug.DrawRay(this.transform.position + Vector3.up, view.normalized * viewRange, Color.gray);
            }
        }
        else
        {
            hitResult = null;
            Debug.DrawRay(this.transform.position + Vector3.up, view.normalized * viewRange, Color.gray);
        }
        // Every path that falls through clears both flags, so playerNear ends up true only
        // together with playerSighted.
        playerSighted = false;
        playerNear = false;

    }
    void ListenForTarget()
    {
        Vector3 targetSound = searchPos;
        if (Vector3.Distance(targetSound, searchPos) < 5)
        {
            searchPos = targetSound;

            modeCountdown = 1;
            agent.speed = moveSpeed;
            mode = AIModes.NewPrompt;

        }
    }
    /// <summary>
    /// Idle turns a non-zero searchPos into NewPrompt on its next frame; other modes only react
    /// where they read searchPos.
    /// </summary>
    public void HearNoise(Vector3 NoiseOrigin)
    {
        searchPos = NoiseOrigin;
    }
    /// <summary>
    /// StartCoroutine runs this up to the yield at once, so playAnim is 1 within the calling frame;
    /// after waitTime it restores the speed it found, which is zero when NewPrompt calls it.
    /// </summary>
    private IEnumerator PlayAnimTrig(string animName, float waitTime, float MoveSpeed, string TextPrompt, int audioPrompt)
    {

        if (playAnim != 1)
        {
            PlayAudio(audioPrompt);
            Debug.Log("Trigger Anim:" + animName);
            float enterSpeed = agent.speed;
            agent.speed = 0;
            playAnim = 1;
            promptText.text = TextPrompt;
            anim.ResetTrigger(animName);
            anim.SetTrigger(animName);

            yield return new WaitForSeconds(waitTime);
            playAnim = 2;
            agent.speed = enterSpeed;
            promptText.text = string.Empty;

        }
    }
    private IEnumerator PlayAnimTrig(string animName, float waitTime, float MoveSpeed, string TextPrompt)
    {

        if (playAnim != 1)
        {
            Debug.Log("Trigger Anim:" + animName);
            float enterSpeed = agent.speed;
            agent.speed = 0;
            playAnim = 1;
            promptText.text = TextPrompt;
            anim.ResetTrigger(animName);
            anim.SetTrigger(animName);

            yield return new WaitForSeconds(waitTime);
            playAnim = 2;
            agent.speed = enterSpeed;
            promptText.text = string.Empty;

        }
    }
    /// <summary>
    /// In this file 0 is the noise prompt, 1 the search and 2 the sighting.
    /// </summary>
    void PlayAudio(int audioPrompt)
    {
        audio.volume = audioVol[audioPrompt];
        audio.pitch = audioPitch[audioPrompt];
        audio.PlayOneShot(sounds[audioPrompt]);
    }
    /// <summary>
    /// Sighted has no case in Update, so in it only LookOutForTarget and the Speed update run.
    /// </summary>
    enum AIModes
    {
        Idle,
        Patrol,
        NewPrompt,
        Search,
        Sighted,
        Attack
    }
}
