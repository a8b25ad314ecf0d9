/*
 * Base for player-usable objects: usable, read through CheckValid, can switch an object off at
 * runtime, IntractValid defaults to true, and the start phase fires EventKey when one is set.
 */
using UnityEngine;

public class Intractable : MonoBehaviour {


	[SerializeField]
	public Transform SelectionVisual;
	[SerializeField]
	protected string EventKey = string.Empty;

    [SerializeField]
    public bool usable = true;

	public virtual void IntractStart()
	{
		if (EventKey != string.Empty) {
			EventManager.TriggerEvent (EventKey);
		}
		//Process Intraction Start
	
	}
	public virtual void IntractUpdate()
	{		
		//Process Intraction Update

	}
	public virtual void IntractEnd()
	{		
		//Process Intraction End
	}

    public virtual bool CheckValid()
    {
        return usable;
    }
	public virtual bool IntractValid()
	{		
		return true;
	}

}
