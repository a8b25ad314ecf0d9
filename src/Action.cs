/*
 * Base for scene actions: IntractStart fires the configured event key when one is set, while the
 * update, end and validity hooks are empty or always-true defaults that subclasses override.
 */
using UnityEngine;

public class Action : MonoBehaviour {


	[SerializeField]
	public Transform SelectionVisual;
	[SerializeField]
	protected string EventKey = string.Empty;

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
	public virtual bool IntractValid()
	{		
		return true;
	}


}
