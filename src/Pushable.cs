using UnityEngine;

public class Pushable : Intractable {

	Player_Drag dragScript;

	[SerializeField]
	float dragSpeed;
	[SerializeField]
	float dragRange;
	// Use this for initialization
	void Start () {
		dragScript = FindObjectOfType<Player_Drag> ();
	}

	public override void IntractStart()
	{		
		Debug.Log("Attach Pushable");
		// Speed and range are passed per object, so each pushable can move at its own pace and
		// reach.
		dragScript.Attach (GetComponent<Rigidbody>(), dragSpeed, dragRange);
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
