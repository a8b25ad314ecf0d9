/*
 * Cuts a light for a set time. Starting the interaction fires the event key, plays a sound, hides
 * the lit area, shows a shadow projector and can also start smoke and an electrical sound. Update
 * counts down from offTime; in the last flickerRange seconds the projector jitters, and at zero
 * the light is restored.
 */
using UnityEngine;

public class LightSwitch : Action {


    [SerializeField]
    AudioSource audio;
    [SerializeField]
    bool active;

    [SerializeField]
    float offTime = 5;

    [SerializeField]
    float flickerRange = 1;

    [SerializeField]
    float flickInt = 4;
    [SerializeField]
    float flickerSpeed = 12;
    [SerializeField]
    GameObject shadowProjector;

    [SerializeField]
    GameObject lightArea;


	[SerializeField]
	private ParticleSystem elesmoke;
	[SerializeField]
	private AudioSource eleaudio;

    float count;
    float flicker;
    float flickerTarg;

    // Update is called once per frame
    void Update () {
        if (active)
        {
            count -= Time.deltaTime;
            if (count < flickerRange)
            {
                FlickerLight();
            }
            if (count <= 0)
            {
                RenableLight();
                active = false;
            }
        }
    }
    void FlickerLight()
    {
        // When flicker is within 0.1 of its target, a new random target between 0 and flickInt is
        // picked; otherwise flicker eases toward the target, so the projector wobbles between
        // random depths.
        if (Mathf.Abs(flickerTarg - flicker) < 0.1f)
        {
            flickerTarg = Random.Range(0, flickInt);
        }
        else
        {
            flicker = Mathf.Lerp(flicker, flickerTarg, Time.deltaTime * flickerSpeed);
        }

        shadowProjector.transform.localPosition = -Vector3.forward * flicker;
    }
    void RenableLight()
    {
        shadowProjector.SetActive(false);
        lightArea.SetActive(true);
		// The effects are stopped only when eleaudio is set, so elesmoke must be assigned whenever
		// eleaudio is.
		if (eleaudio != null) {
			elesmoke.Stop ();
			eleaudio.Stop ();
				
		}
    }
    public override void IntractStart()
    {
        if (EventKey != string.Empty)
        {
            EventManager.TriggerEvent(EventKey);
        }
        audio.Play();
        active = true;
        count = offTime;
        shadowProjector.SetActive(true);
        shadowProjector.transform.localPosition = Vector3.zero;
        lightArea.SetActive(false);
			
		if (eleaudio != null) {
			elesmoke.Play ();
			eleaudio.Play ();
		}
	
    }
}
