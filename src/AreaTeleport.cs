/*
 * Moves the player to a fixed target through the scene's Teleport component, then fires SnapCamera
 * so the camera jumps with them.
 */
using UnityEngine;

public class AreaTeleport: Action{

	[SerializeField]
	private Transform teleportTarget;

	Teleport teleportScript;

    [SerializeField]
    private NewCameraBird  camRig;

	// Use this for initialization
	void Start () {
		teleportScript = FindObjectOfType<Teleport> ();
	}
	public override void IntractStart()
	{
		teleportScript.FreeTeleport (teleportTarget);
        EventManager.TriggerEvent("SnapCamera");
	}
}
