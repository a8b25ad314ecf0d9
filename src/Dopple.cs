/*
 * Lets the player take on the skin of the human chosen by SelectHuman when the Dopple button is
 * pressed, and drains power every frame while doppled. Several things lead to LeaveDopple, which
 * releases the skin and restores the normal body: pressing again, the "PowerDrained" or
 * "PlayerTeleported" events, or charging above 0.1. The doppled state is copied into
 * PlayerVisable.doppled every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dopple : PlayerUpdates {
    [SerializeField]
    List<Sentry_DoppleRef> surroundingDopples;

    [SerializeField]
    Sentry_DoppleRef currentDopple;

    PowerManager power;
    PlayerVisable playVis;
    
    [SerializeField]
    float powerDrain;

    [SerializeField]
    GameObject doppleBody;
    [SerializeField]
    SkinnedMeshRenderer doppleMesh;

    [SerializeField]
    GameObject normalBody;

    PromptManager prompt;


	[Header("Visuals")]
    [SerializeField]
    private ParticleSystem effectCurrent;

    [SerializeField]
	private SelectHuman searchCheck;

    bool doppled;

	[SerializeField]
	AudioClip audioTeleport;

	[SerializeField]
	AudioClip audioDopple;

	[SerializeField]
	AudioClip audioDoppleEnd;

	AudioSource audio;

    // Start is called before the first frame update
    void Start() {
		power = FindObjectOfType<PowerManager>();
		playVis = FindObjectOfType<PlayerVisable>();

        prompt = FindObjectOfType<PromptManager>();

        searchCheck = FindObjectOfType<SelectHuman>();

        audio = GetComponent<AudioSource>();
	}

	public override void PlayerUpdate() {
		//If We want to swap skins
		if (Input.GetButtonDown("Dopple")) {
            Sentry_DoppleRef checker = searchCheck.GetCurrent();
            //If we arent already doppled, and we have some temp info at hand
            if (currentDopple == null && checker != null) {
                currentDopple = checker;
                SwitchToDopple();
            } else {
                //If we where tried to call stop, but did not have a target
                if(checker == null)
                    prompt.NewPrompt("No Mortal Near Enough To Dopple", 1);
                //Otherwise if we have no new information or we need to stop doppleing
                LeaveDopple();
            }
		}

		//If the dopple ref is pulled correctly
		if (currentDopple != null) {
			//Drain the power from the dopple
			power.DrainPower(powerDrain); 

			// CurrentEffect only starts a stopped system, so calling it every frame attaches the
			// effect above the dopple just once.
			CurrentEffect(true, effectCurrent, currentDopple.transform);

            // ChargePower sets charging to 1, and PowerManager's LateUpdate lowers it by
            // deltaTime, so using a charge spot ends the dopple and keeps undoing new ones for
            // about 0.9 seconds.
            if (power.charging > 0.1f) {
                LeaveDopple();
            }

		}

        if (currentDopple != null) {
            playVis.doppled = true;
        } else {
            playVis.doppled = false;
        }
	}

    /// <summary>
    /// Parents the particle system to the target so it follows it; on stop it is detached again.
    /// </summary>
    private void CurrentEffect(bool Active, ParticleSystem PartS, Transform TargetDop) {
		if (Active && PartS.isStopped) {
			PartS.transform.position = TargetDop.position + Vector3.up;
			PartS.transform.parent = TargetDop.transform;
			PartS.Play();
		}

		if (!Active && PartS.isPlaying) {
			PartS.transform.parent = null;
			PartS.Stop();
		}
	}

    public void PowerDrainedCancel() {
        LeaveDopple();
    }

	void SwitchToDopple() {
		normalBody.SetActive(false);
		// The skin comes from currentDopple, so it must be set before this call.
		doppleMesh.sharedMesh = currentDopple.GetSkin();
		currentDopple.SkinInUse();
		doppleBody.SetActive(true);

		audio.clip = audioDopple;
		audio.loop = true;
		audio.Play();
	}

	void SwitchToNormal() {
		doppleBody.SetActive(false);
		normalBody.SetActive(true);
		audio.loop = false;
	}

	public void LeaveDopple() {
		// Fired even when no dopple was active, for example on a press with nothing selected.
		EventManager.TriggerEvent("LeftDopple");
		if (currentDopple != null) {
			currentDopple.SkinOutOfUse();
			currentDopple = null;
		} else {
			Debug.Log("Doppel was Null On Exit?");
		}
		CurrentEffect(false, effectCurrent, transform);
		SwitchToNormal();
	}

	void OnEnable() {
        // Both events route to PowerDrainedCancel, so a teleport also ends the dopple.
        EventManager.StartListening("PowerDrained", PowerDrainedCancel);
        EventManager.StartListening("PlayerTeleported", PowerDrainedCancel);
    }
    void OnDisable() {
        EventManager.StopListening("PowerDrained", PowerDrainedCancel);
        EventManager.StopListening("PlayerTeleported", PowerDrainedCancel);
    }
}
