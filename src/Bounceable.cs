/*
 * Counts bounces and, when a Rigidbody is present, pushes it away from the given origin with an
 * impulse whose outward strength is clamped between 0 and forceClamp.
 */
using UnityEngine;

public class Bounceable : MonoBehaviour {
	[SerializeField]
	int bounceCount;

	[SerializeField]
	float forceClamp = 10;

	[SerializeField]
	float upMult = 1;

	void Start() {
		
	}

	void Update() {
		
	}

	public void TriggerBounce(Vector3 Origin, float OutStrength, float UpStrength) {
		//Always Bounce OverTime
		bounceCount++;
		//Needed For Self Movement
		if (GetComponent<Rigidbody>()) {
			GetComponent<Rigidbody>().AddExplosionForce(Mathf.Clamp(OutStrength, 0, forceClamp), Origin, 12f, UpStrength * upMult, ForceMode.Impulse);
		}
    }
}
