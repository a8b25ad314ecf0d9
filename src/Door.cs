/*
 * Rotates a door object 90 degrees about its own up axis from its starting rotation, and back, on
 * each interaction. It ignores interactions while locked, and the lock clears when the event named
 * by doorLockEvent fires.
 */
using UnityEngine;

public class Door : Action {

	Quaternion defulatRot;
	[SerializeField]
	bool open;
	[SerializeField]
	Transform doorObj;

	[SerializeField]
	bool doorLock;
	[SerializeField]
	string doorLockEvent;
	// Use this for initialization
	void Start () {
		defulatRot = doorObj.rotation;
	}

	public override void IntractStart ()
	{
		if (!doorLock) {
			if (!open) {
				doorObj.rotation = defulatRot * Quaternion.Euler (0, 90, 0);
				open = true;
			} else {
				doorObj.rotation = defulatRot;
				open = false;

			}
		}
	}
	public override void IntractUpdate ()
	{
	}
	public override void IntractEnd ()
	{
	}
	void UnlockDoor()
	{
		doorLock = false;
	}
   
	void OnEnable()
	{
		EventManager.StartListening(doorLockEvent, UnlockDoor);
	}

	void OnDisable()
	{
		EventManager.StopListening(doorLockEvent, UnlockDoor);
	}

}
