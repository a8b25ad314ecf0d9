/*
 * Runs a timed distortion episode on interaction. IntractStart moves the mixer to the distort
 * snapshot, starts the smoke and looping audio, and starts the linked action. Update then counts
 * offTime down, updates that action and flickers the emission of material slot 1. At zero, Renable
 * restores the default snapshot and colour and stops the effects. Cutscene and play-mode events
 * pick snapshots, with play mode choosing by whether an episode is running.
 */
using UnityEngine;
using UnityEngine.Audio;


public class JukeBox : Action
{
    [SerializeField]
    bool active;
    [SerializeField]
    float offTime = 5f;
    float count;
    [SerializeField]
    Action pointOfIntrest;
    [SerializeField]
    AudioMixerSnapshot audioDefualt, audioDistort, audioCutscene;
    [SerializeField]
    ParticleSystem smoke;
    [SerializeField]
    AudioSource audio;

    [Header("AudioDistort")]
    [SerializeField]
    float flickerFrq = 25f;
    float flicker, flickerTarg;
    PowerManager power;
    Color litColour;
    [SerializeField]
    MeshRenderer rend;
    public override void IntractStart()
    {
        audioDistort.TransitionTo(2f);
        active = true;
        // Calling this again during an episode restarts the countdown from offTime.
        count = offTime;
        if (pointOfIntrest != null)
        {
            pointOfIntrest.IntractStart();
        }
        smoke.Play();
        audio.loop = true;
        audio.Play();
    }
    private void Update()
    {
        
            if (active)
            {
                count -= Time.deltaTime;
                if (pointOfIntrest != null)
                {
                    pointOfIntrest.IntractUpdate();
                }
                FlickerAudio();
                if (count <= 0)
                {
                    Renable();
                    active = false;
                }
            }

    }
    void Start()
    {
        // Caches the emission colour of the second material so Renable can restore it. rend needs
        // at least two materials.
        litColour = rend.materials[1].GetColor("_EmissionColor");
    }
    void FlickerAudio()
    {
        // When the value is within 0.1 of its target, a new random target is picked. Otherwise the
        // value eases toward the target. For example, at 60 fps with flickerFrq 25, each frame
        // closes about 42% of the gap.
        if (Mathf.Abs(flickerTarg - flicker) < 0.1f)
        {
            flickerTarg = Random.Range(0, 1f);
        }
        else
        {
            flicker = Mathf.Lerp(flicker, flickerTarg, Time.deltaTime * flickerFrq);
        }

        rend.materials[1].SetColor("_EmissionColor", Color.Lerp(Color.black, litColour, flicker));
    }
    void Renable()
    {
        audioDefualt.TransitionTo(1f);
        rend.materials[1].SetColor("_EmissionColor", litColour);
        if (pointOfIntrest != null)
        {
            pointOfIntrest.IntractEnd();
        }
        smoke.Stop();
        audio.loop = false;
        audio.Stop();
    }
    void CutseneSetup()
    {
        audioCutscene.TransitionTo(2f);
    }
    void PlaymodeSetup()
    {
        if (active)
        {
            audioDistort.TransitionTo(2f);
        }
        else
        {
            audioDefualt.TransitionTo(1f);


        }
    }

    void AwaySetup()
    {
        audioCutscene.TransitionTo(2f);
    }
    private void OnEnable()
    {
        EventManager.StartListening("Player_CutsceneMode", CutseneSetup);
        EventManager.StartListening("Player_PlayMode", PlaymodeSetup);
        EventManager.StartListening("AwayAudio", AwaySetup);
    }
    private void OnDisable()
    {
        EventManager.StopListening("Player_CutsceneMode", CutseneSetup);
        EventManager.StopListening("Player_PlayMode", PlaymodeSetup);
        EventManager.StopListening("AwayAudio", AwaySetup);
    }
}
