using UnityEngine;

/// <summary>
/// This variant ticks from its own Update rather than PlayerManager, so it keeps running in
/// cutscene mode.
/// </summary>
public class PlayerInv : MonoBehaviour
{
    [SerializeField] private Transform[] hands;

    [SerializeField] private string[] inputs;

    [SerializeField] private Pickupable[] inv;

    [SerializeField] private PromptTrigger howToDrop;

    void Update()
    {
        // Each input axis serves a pair of slots: positive drops slot i and negative drops slot i
        // + 1. inv therefore needs at least inputs.Length + 1 entries. One input covers slots 0
        // and 1.
        for(int i = 0; i < inputs.Length; i++)
        {
            if (inv[i] != null && Input.GetAxis(inputs[i]) == 1)
            {
                Debug.Log(inputs[i]);
                DropObj(i);
            }
            // An axis cannot read 1 and -1 in the same frame, so at most one item of the pair
            // drops.
            if (inv[i + 1] != null && Input.GetAxis(inputs[i]) == -1)
            {
                Debug.Log(inputs[i]);
                DropObj(i + 1);
            }
        }
    }

    //Place an object into the invinventory, and child it to the place of your choosing
    public bool StoreObject(Pickupable TargetPick)
    {
        bool ReturnVal = false;
        //find a empty spot to store the obejct.
        for (int i = 0; i < inv.Length; i++)
        {
            if (inv[i] == null)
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
        // The drop prompt starts on every pickup, before the item is attached to the hand.
        howToDrop.IntractStart();

        TargetPick.parent = hands[HandID];
        TargetPick.localPosition = Vector3.zero;
        TargetPick.localRotation = Quaternion.identity;
    }

    public void DropAll()
    {
        for (int i = 0; i < inv.Length; i++)
        {
            if (inv[i] != null)
            {
                DropObj(i);
            }
        }

    }

    public void DropObj(int TargetId)
    {
        // The slot must be occupied. Drop runs on the stored item before the slot is cleared.
        inv[TargetId].Drop();
        inv[TargetId] = null;
    }

    public int findObjectID(string CheckTag)
    {
        //if the inventory is has items
        if (inv.Length > 0)
        {
            //loop all the items and find
            for (int i = 0; i < inv.Length; i++)
            {
                //skip if a empty inv slot is check
                if (inv[i] == null)
                {
                    continue;
                }

                //output the Id in the invnetory.
                if (inv[i].IDTag == CheckTag)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    //Remove the object from the inventory and retrun its trasnform
    public Transform TakeObj(int TargetID)
    {
        inv[TargetID].transform.parent = null;
        Transform ReturnVal = inv[TargetID].transform;
        inv[TargetID] = null;
        return ReturnVal;
    }
    //Destory the item from the inventory
    public void DestroyObj(int TargetID)
    {
        inv[TargetID].transform.parent = null;
        inv[TargetID].gameObject.SetActive(false);
        inv[TargetID] = null;
    }
}
