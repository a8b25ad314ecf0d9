/*
 * Item the player can take: interacting plays an optional noise and asks the player's inventory to
 * store it. PickUp freezes physics and disables the collider, and Drop unparents the item and
 * restores both.
 */
using UnityEngine;

public class Pickupable : Intractable
{

    Collider col;
    Rigidbody rb;

    Player_Inv inv;
    public string IDTag;





    [SerializeField]
    AudioSource TriggerNoise;

    // Use this for initialization
    void Start()
    {
        col = GetComponent<Collider>();
        rb = GetComponent<Rigidbody>();
		inv = FindObjectOfType <Player_Inv> ();
    }

    public override void IntractStart()
    {
        //Process Intraction Start
        if (TriggerNoise != null)
        {
            TriggerNoise.Play();
        }
        PickUpCheck();
    }

	void PickUpCheck()
    {
        // When StoreObject returns false, the item stays where it is; only a successful pickup is
        // logged.
        if(inv.StoreObject(this) == true)
            {
            Debug.Log(gameObject.name + " : Picked Up");
            //Success
        }
    }

    public void PickUp()
    {
        rb.isKinematic = true;
        col.enabled = false;
    }

    public void Drop()
    {
        transform.parent = null;
        col.enabled = true;
        rb.isKinematic = false;
    }





}
