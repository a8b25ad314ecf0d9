/*
 * Empty per-frame hook; subclasses override PlayerUpdate so PlayerManager can run them.
 */
using UnityEngine;

public class PlayerUpdates : MonoBehaviour
{

    public virtual void PlayerUpdate()
    {
        //intenitionally empty;
    }

}
