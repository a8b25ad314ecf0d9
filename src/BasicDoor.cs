/*
 * Toggles an animated door, with an optional lock that consumes a "Key" item from the player's
 * inventory. Each successful toggle flips the open flag, drives the animator's Open bool, plays
 * the door sound, briefly disables the door collider and forwards the interaction to an optional
 * chained Action. A failed unlock only plays the locked sound.
 */
using UnityEngine;
using System.Collections;

public class BasicDoor : Action {


    [SerializeField]
    Animator anim;

    [SerializeField]
    bool open;

    [SerializeField]
    bool locked;

    [SerializeField]
    Player_Inv humanAvatar;

    [SerializeField]
    Collider doorCol;

    [SerializeField]
    Action ActionTriggerOpen;


    [SerializeField]
    AudioSource doorAudio;

    [SerializeField]
    AudioSource doorLock;

    [SerializeField]
    AudioClip doorLocked;
    [SerializeField]
    AudioClip doorUnlocked;


    // Use this for initialization
    void Start () {
        humanAvatar = FindObjectOfType<Player_Inv>();
    }

    // Update is called once per frame
    void Update () {

    }
    public override void IntractStart()
    {
        if (locked)
        {
            if (Unlock() == true)
            {
                // The first successful unlock also opens the door in the same press; Unlock clears
                // locked, so later presses take the unlocked branch.
                open = !open;
                doorLock.clip = doorUnlocked;
                doorLock.Play();
       
                // Stopping by name first restarts the 0.2-second collider window rather than
                // running overlapping copies when the door is used repeatedly.
                StopCoroutine("EnableDoor");
                StartCoroutine("EnableDoor");
                anim.SetBool("Open", open);
                doorAudio.Play();
                if (ActionTriggerOpen != null)
                {
                    ActionTriggerOpen.IntractStart();
                }
            }
            else
            {
                doorLock.clip = doorLocked;
                doorLock.Play();
            }
        }
        else
        {
            open = !open;
           
            StopCoroutine("EnableDoor");
            StartCoroutine("EnableDoor");
            anim.SetBool("Open", open);
            doorAudio.Play();
            if(ActionTriggerOpen != null)
            {
                ActionTriggerOpen.IntractStart();
            }
        }
    }

    IEnumerator EnableDoor()
    {
        doorCol.enabled = false;
        yield return new WaitForSeconds(0.2f);
        doorCol.enabled = true;

    }

    bool Unlock()
    {
        Debug.Log("Checking Door Lock");
        // findObjectID returns -1 when no Key is held; otherwise that key is destroyed, so each
        // key is used up by one unlock.
        int keyID =  humanAvatar.findObjectID("Key");
        if (keyID != -1)
        {
            locked = false;
            humanAvatar.DestroyObj(keyID);
            return true;
        }
        return false;
    }
}
