/*
 * Pushes nearby Bounceable objects with timed pulses. While on and not in an interaction, Update
 * emits a weak wave every passsivePulse seconds with the passive beat. After IntractStart,
 * IntractUpdate emits stronger waves every bouncePulse seconds and flashes chromatic aberration,
 * which then fades. IntractEnd clears the effect and passive pulsing resumes. Each pulse resets
 * the visual offset to -0.8, and it eases downward between pulses.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class Speakers : Action
{
    Transform player;
    float bouncecounter;
    PowerManager power;
    [SerializeField]
    float range = 5, powerDrain = -6;
    [SerializeField]
    bool on;
    bool inAction;
    [SerializeField]
    AudioSource passiveBeat,activeBeat;
    [Header("Passive Strength")]
    [SerializeField]
    float passsivePulse = 0.7f, passsiveStrength=1, passiveUp = 2;
    [Header("Active Strength")]
    [SerializeField]
    float bouncePulse = 0.4f,  bounceStrength = 2, bounceUp = 4;
    [SerializeField]
    AnimateTexture effectVisual;
     Vector2 visualPoint;
    [SerializeField]
    ChromaticAberration chrome;
    [SerializeField]
    PostProcessProfile profile;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        power = FindObjectOfType<PowerManager>();
        // Intensity is written into the profile's ChromaticAberration setting, so it is zeroed
        // here at start.
        chrome = profile.GetSetting<ChromaticAberration>();
        chrome.intensity.value = 0f;

    }
    void Update()
    {
        if (on)
        {
           
            // Passive pulses pause during an interaction, when IntractUpdate drives the pulses
            // instead.
            if (!inAction)
            {
                if (bouncecounter <= 0)
                {
                    EmitWave(passsiveStrength, passiveUp);
                    passiveBeat.Play();
                    bouncecounter = passsivePulse;
                    visualPoint = new Vector2(0, -0.8f);
                    effectVisual.SetPos(visualPoint) ;


                }
                else
                {
                    visualPoint = Vector2.Lerp(visualPoint, new Vector2(0, -1.2f), Time.deltaTime * 2f);
                    bouncecounter -= Time.deltaTime;
                }

            }


        }
        // Applied every frame, including while the speaker is off or in an interaction.
        effectVisual.SetPos(visualPoint);
    }


    public override void IntractStart()
    {
        
        // Starting the counter at bouncePulse delays the first strong wave by one pulse, which is
        // 0.4 seconds at the defaults.
        bouncecounter = bouncePulse;


        inAction = true;
    }

    void PulseEffect(bool Reset)
    {
        if(Reset)
        {
            visualPoint = new Vector2(0, -0.8f);
            effectVisual.SetPos(visualPoint);
        }
        else
        {
            visualPoint = Vector2.Lerp(visualPoint, new Vector2(0, -1.3f), Time.deltaTime * 2f);
            effectVisual.SetPos(visualPoint);
        }
      
    }
    public override void IntractUpdate()
    {
        
            if (bouncecounter <= 0)
            {
                EmitWave(bounceStrength, bounceUp);
                activeBeat.Play();
                bouncecounter = bouncePulse;
                visualPoint = new Vector2(0, -0.8f);
                effectVisual.SetPos(visualPoint);
                chrome.intensity.value = 1f;
        }
            else
            {
                bouncecounter -= Time.deltaTime;

                // At 60 fps, each frame keeps 95% of the intensity. After a 0.4-second pulse (24
                // frames), about 0.3 remains before the next flash resets it to 1.
                chrome.intensity.value= Mathf.Lerp(chrome.intensity.value, 0, Time.deltaTime * 3f);

                visualPoint = Vector2.Lerp(visualPoint, new Vector2(0, -1.3f), Time.deltaTime * 2f);
                effectVisual.SetPos(visualPoint);
            }
        
        
    }
    void EmitWave(float OutStrength, float UpStrength)
    {
        // There is no layer mask, so every collider in range is checked. Only colliders with a
        // Bounceable are pushed away from this position.
        Collider[] InRange = Physics.OverlapSphere(transform.position, range);
        foreach (Collider h in InRange)
        {
            if (h.GetComponent<Bounceable>())
            {
                h.GetComponent<Bounceable>().TriggerBounce(transform.position, OutStrength, UpStrength);
            }
        }
    }
    public override void IntractEnd()
    {
        chrome.intensity.value = 0f ;
        inAction = false;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, range);
    }

}
