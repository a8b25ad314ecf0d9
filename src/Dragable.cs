using UnityEngine;

/// <summary>
/// Hands its Rigidbody to the DragObject found at start for as long as the interaction lasts.
/// </summary>
public class Dragable : Intractable {

	DragObject dragScript;

	// Use this for initialization
	void Start () {
		dragScript = FindObjectOfType<DragObject> ();
	}

	public override void IntractStart()
	{		
		Debug.Log("Attach Pushable");
		dragScript.Attach (GetComponent<Rigidbody>());
		//Process Intraction Start

	}

	public override void IntractUpdate()
	{		
		dragScript.Push ();
		//Process Intraction Update

	}

	public override void IntractEnd()
	{		
		//Process Intraction End
		dragScript.Dettach (GetComponent<Rigidbody>());
		Debug.Log("Dettach Pushable");
	}
}
