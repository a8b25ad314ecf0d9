/*
 * Sets the usable flag of every listed Intractable to setToo, switching a whole group of
 * interactables on or off in one action.
 */
using UnityEngine;

public class EnableMutiple : Action
{

    [SerializeField]
    bool setToo;

    [SerializeField]
    Intractable[] targetList;


    public override void IntractStart()
    {
        foreach(Intractable newObj in targetList)
        {
            newObj.usable = setToo;
        }
        //Process Intraction Start

    }

}
