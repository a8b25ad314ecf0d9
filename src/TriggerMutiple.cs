/*
 * Passes each interaction phase to every Action in targetList, in list order, so one interaction
 * can drive several actions at once; an empty list does nothing.
 */
using UnityEngine;

public class TriggerMutiple : Action
{


    
    [SerializeField]
    private Action[] targetList;

    public override void IntractStart()
    {
        foreach (Action newObj in targetList)
        {
            newObj.IntractStart();
        }
        //Process Intraction Start

    }

    public override void IntractUpdate()
    {
        foreach (Action newObj in targetList)
        {
            newObj.IntractUpdate();
        }

    }

    public override void IntractEnd()
    {
        foreach (Action newObj in targetList)
        {
            newObj.IntractEnd();
        }
    }
}
