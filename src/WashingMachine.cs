/*
 * Runs a timed episode on interaction. IntractStart starts the smoke, the looping audio if one is
 * set, and the linked action. Update counts offTime down, updating that action each frame. At
 * zero, Renable stops the smoke, turns off looping so the clip ends naturally, and ends the linked
 * action.
 */
using UnityEngine;

public class WashingMachine : Action
{
    [SerializeField]
    bool active;
    [SerializeField]
    float offTime = 5f;
    float count;
    [SerializeField]
    Action pointOfIntrest;
    [SerializeField]
    ParticleSystem smoke;
    [SerializeField]
    AudioSource audio;
    public override void IntractStart()
    {

        active = true;
        // Calling this again during an episode restarts the countdown.
        count = offTime;
        smoke.Play();
        if (audio != null)
        {
            audio.loop = true;
            audio.Play();
        }

        if (pointOfIntrest != null)
        {
            pointOfIntrest.IntractStart();
        }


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
            if (count <= 0)
            {
                Renable();
                active = false;
            }
        }

    }
    void Renable()
    {
        smoke.Stop();
        if (audio != null)
        {
            audio.loop = false;
        }
        if (pointOfIntrest != null)
        {
            pointOfIntrest.IntractEnd();
        }
    }
}
