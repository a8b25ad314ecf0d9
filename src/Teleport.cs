/*
 * Moves the player avatar to the human chosen by SelectHuman when the Teleport button is pressed,
 * if that target is still valid and power exceeds the drain. A paid teleport plays a sound, fires
 * "PlayerTeleported" and calls DrainPowerOneShot with powerDrain. When the target has a
 * connectAgent, it is marked invalid and made to faint, so later presses on it only prompt.
 * FreeTeleport moves the avatar without cost or checks and fires "PlayerTeleportedArea".
 */
using UnityEngine;

public class Teleport : PlayerUpdates {
	[SerializeField]
	Transform playerAvatar;

	[SerializeField]
	float powerDrain = 45;

	PowerManager power;

	[SerializeField]
	Sentry_DoppleRef currentTeleport;

    PromptManager prompt;

    [SerializeField]
    SelectHuman searchCheck;

	[SerializeField]
	AudioClip audioTeleport;

	AudioSource audio;

    void Start() {
		power = FindObjectOfType<PowerManager>();
        prompt = FindObjectOfType<PromptManager>();

        searchCheck = FindObjectOfType<SelectHuman>();

        audio = GetComponent<AudioSource>();
    }

	public override void PlayerUpdate() {       
		//If We want to swap skins
		if (Input.GetButtonDown("Teleport")) {
            currentTeleport = searchCheck.GetCurrent();

            if (currentTeleport != null) {
                if (currentTeleport.valid) {
                    TeleportCall(currentTeleport.transform);
                    currentTeleport = null;
                } else {
                    prompt.NewPrompt("This Mortal is to fractured to Apprate", 1);
                }
			}else {
                prompt.NewPrompt("There is no Mortal to Apprate!", 1);
			}
		}
    }

	public void TeleportCall(Transform TeleRef) {
		// Compares against the absolute drain, so with powerDrain 45 power must be above 45. The
		// method reads currentTeleport, which must be set before it is called.
		if (power.CurrentPower() > Mathf.Abs(powerDrain) && currentTeleport.valid) {
            //Move To Tele
            playerAvatar.transform.position = TeleRef.position;
            playerAvatar.transform.rotation = TeleRef.rotation;

            //Sound To Play
            audio.loop = false;
            audio.clip = audioTeleport;
            audio.Play();

            // Fired after the move, so Dopple's listener ends any active dopple at the new spot.
            EventManager.TriggerEvent("PlayerTeleported");

            //Drainage and invalidation
            power.DrainPowerOneShot(powerDrain);

            //Mark this as told!
            if (currentTeleport.connectAgent != null) {
				currentTeleport.valid = false;
				currentTeleport.connectAgent.TriggerFaint();
			}
			
		} else {
            prompt.NewPrompt("Not Enough Power To Apprate", 1);
        }
	}

    public void FreeTeleport(Transform TeleRef) {
        //Move To Tele
        playerAvatar.transform.position = TeleRef.position;
        playerAvatar.transform.rotation = TeleRef.rotation;

        EventManager.TriggerEvent("PlayerTeleportedArea");
    }
}
