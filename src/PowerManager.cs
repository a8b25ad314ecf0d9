using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Power runs from -5 to 100 and is shown directly as the slider value.
/// </summary>
public class PowerManager : PlayerUpdates {
	//Data Points
	[SerializeField]
    [Range(-5f, 100f)]
	float power = 100;

    [SerializeField]
	[Range(-5f, 100f)]
	float autoRecoverLimit = 22;

    [SerializeField]
	float passiveRecharge = 4;

	[SerializeField]
	Slider powerDisplay;

	bool draining;

	public float charging;

    [SerializeField]
    AudioSource audio;

	void Start() {

	}

	public override void PlayerUpdate() {
		// Fires every frame while power stays below zero, not once, so listeners repeat until it
		// recovers; the sound plays through and starts again once it ends.
		if (power < 0) {
			EventManager.TriggerEvent("PowerDrained");
			if (!audio.isPlaying) { audio.Play(); }
		}
        


		//Power is just used as a percentage
		power = Mathf.Clamp(power, -5, 100);
		powerDisplay.value = power;
	}
	//These methods are to be called on the Action side of things so that it wont slow the whole power checking system down

	public void DrainPower(float DrainValue) {
		//Time Based Using Negatives
		power += Time.deltaTime * DrainValue;
		//Mark We Are Draining
		draining = true;
	}

	public void ChargePower(float ChargeValue) {
		//This is just a way to power up rather than throughout, Could be used for animations
		power += Time.deltaTime * ChargeValue;
		//Mark we are using
		charging = 1;
	}

	//This is for powers that just drain and stop, like Portals.
	public void DrainPowerOneShot(float DrainValue) {
		power += DrainValue;
	}

	public float CurrentPower() {
		return power;
	}

	void LateUpdate() {
		//A fail safe so that power always recovers while not draining and below the auto recover limit
		if (!draining && power < autoRecoverLimit) {
			//Always Charging Back
			power += Time.deltaTime * passiveRecharge;
		}

		//Constant Draining
		draining = false;

		// Decays by one per second from the 1 set in ChargePower, ending just below zero.
		if (charging >= 0)
			charging -= Time.deltaTime;
		
	}
}
