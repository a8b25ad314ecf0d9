/*
 * One-time interaction that swaps the intact grate for its knocked-down version and plays a noise;
 * clearing covered and usable stops it from triggering again.
 */
using UnityEngine;

public class Grate : Intractable {

    [SerializeField]
    GameObject GrateObject;

    [SerializeField]
    bool covered = true;
    [SerializeField]
    GameObject knockedDown;

    [SerializeField]
    AudioSource TriggerNoise;

    public override void IntractStart()
    {
        
        if (covered)
        {
            TriggerNoise.Play();
            Debug.Log("Open Grate");
            GrateObject.SetActive(false);
			knockedDown.SetActive (true);
            covered = false;
            usable = false;
        }
        
        //Process Intraction Start

    }
    
}
