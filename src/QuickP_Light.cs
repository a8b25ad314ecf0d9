/*
 * An interactable light that is usable only near the player. IntractValid compares the distance to
 * the Player-tagged object against range. IntractStart turns the emission red. Each IntractUpdate
 * flickers the emission and the attached light, drains power and calls the linked action.
 * IntractEnd restores the emission colour cached in Start.
 */
using UnityEngine;

public class QuickP_Light : Action
{
    MeshRenderer rend;
    Color litColour;
    Transform player;
    float flicker, flickerTarg;
    PowerManager power;
    [SerializeField]
    Action pointOfIntrest;
    [SerializeField]
    Light lightAttached;
    float lightStart;
    [SerializeField]
    float range=5, feedback=5, powerDrain=-6;
    void Start()
    {
        rend = GetComponent<MeshRenderer>();
        litColour = rend.material.GetColor("_EmissionColor");
        player = GameObject.FindGameObjectWithTag("Player").transform;
        power = FindObjectOfType<PowerManager>();
        if(lightAttached!=null)
        {
            lightStart = lightAttached.intensity;
        }
    }
    public override void IntractStart()
    {
        rend.material.SetColor("_EmissionColor", Color.red);
    }
    public override void IntractUpdate()
    {
       
        
            // The flicker eases 25 times the frame time toward a random target in 0 to 1, and
            // picks a new target once within 0.1. For example, at 60 fps each frame closes about
            // 42% of the gap.
            if (Mathf.Abs(flickerTarg - flicker) < 0.1f)
            {

                flickerTarg = Random.Range(0f, 1f);
            }
            else
            {
                flicker = Mathf.Lerp(flicker, flickerTarg, Time.deltaTime * 25f);
            }
            rend.material.SetColor("_EmissionColor", Color.Lerp(Color.black, litColour, flicker));
            // Scaled by the frame time, so -6 drains 6 a second, and marks the power as draining.
            power.DrainPower(powerDrain);
            if (lightAttached != null)
            {
                // The light intensity scales from zero up to the value cached in Start, because
                // flicker stays within 0 to 1.
                lightAttached.intensity = flicker * lightStart;
            }
            if (pointOfIntrest != null)
            {
                // The linked action receives IntractStart on every update, not IntractUpdate.
                pointOfIntrest.IntractStart();
            }
        
    }
    public override void IntractEnd()
    {
        rend.material.SetColor("_EmissionColor",litColour);
    }
    public override bool IntractValid()
    {
        feedback = Vector3.Distance(player.position, transform.position);
        if (Vector3.Distance( player.position,transform.position)<range)
        {
            return true;
        }
        return false;
    }
    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, range);
    }
}
