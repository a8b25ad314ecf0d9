using UnityEngine;

/// <summary>
/// Inventory ticked by PlayerManager through PlayerUpdate rather than Update. Slot i is held by
/// hands[i], so hands needs at least as many entries as inv.
/// </summary>
public class Player_Inv : PlayerUpdates
{
    [SerializeField] private Pickupable[] inv;
    [SerializeField] private Transform[] hands;

    public override void PlayerUpdate()
    {
        // The "DropInv" axis must be exactly -1 or 1, so only a full press drops anything.
        // Negative drops slot 0 and positive drops slot 1.
        if (inv[0] != null && Input.GetAxis("DropInv") == -1)
        {
            //drop 1
            DropObj(0);
        }
        if (inv[1] != null && Input.GetAxis("DropInv") == 1)
        {
            //drop 2
            DropObj(1);
        }
    }

    //Place an object into the invinventory, and child it to the place of your choosing
    public bool StoreObject(Pickupable TargetPick)
    {
        // Only the first empty slot is filled. When every slot is full this returns false and the
        // object is left untouched.
        bool ReturnVal = false;
        //find a empty spot to store the obejct.
        for(int i = 0; i < inv.Length; i++) 
        {
            if(inv[i] == null)
            {
                ReturnVal = true;
                ///Offset the object
                TargetPick.PickUp();                
                //Attach it to the hand based on a reference of what hand its holding
                PlaceInHand(TargetPick.transform, i);
                //Store its perimeters.
                inv[i] = TargetPick;               
                break;
            }
        }

        return ReturnVal;
    }

    void PlaceInHand(Transform TargetPick, int HandID)
    {
        TargetPick.parent = hands[HandID];
        // A zeroed local pose snaps the item onto the hand's origin.
        TargetPick.localPosition = Vector3.zero;
        TargetPick.localRotation = Quaternion.identity;
    }

    public void DropAll()
    {
        for(int i = 0; i < inv.Length; i++)
        {
            if (inv[i] != null)
            {
                DropObj(i);
            }
        }
    }

    public void DropObj(int TargetId)
    {
        Debug.Log("Dropping " + inv[TargetId].name);
        inv[TargetId].Drop();
        inv[TargetId] = null;
    }

    public int findObjectID(string CheckTag)
    {
        //if the inventory is has items
        if(inv.Length > 0)
        {
            //loop all the items and find
            for(int i = 0; i < inv.Length; i++)
            {
                //skip if a empty inv slot is check
                if (inv[i] == null)
                {
                    continue;
                }

                //output the Id in the invnetory.
                if(inv[i].IDTag == CheckTag)
                {
                    return i;
                }
            }
        }
        // Returns -1 when no held item has the tag. With duplicate tags the lowest slot wins.
        return -1;
    }

    //Remove the object from the inventory and retrun its trasnform
    public Transform TakeObj(int TargetID)
    {
        // The item is detached and the slot cleared without calling Drop, so the caller takes over
        // the transform.
        inv[TargetID].transform.parent = null;
        Transform ReturnVal = inv[TargetID].transform;
        inv[TargetID] = null;
        return ReturnVal;
    }
    //Destory the item from the inventory
    public void DestroyObj(int TargetID)
    {
        inv[TargetID].transform.parent = null;
        // The item is deactivated, not destroyed, so the object still exists in the scene.
        inv[TargetID].gameObject.SetActive(false);
        inv[TargetID] = null;
    }
}
