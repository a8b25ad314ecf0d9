/*
 * A charging point for the player's interaction. While the hold stays within range, it flickers
 * its emission colour, plays sparks and looping audio, and feeds power into the PowerManager every
 * frame. IntractValid gates the hold by distance, and IntractEnd restores the original emission
 * colour.
 */
using UnityEngine;

public class ChargeSpot : Action {
	[SerializeField]
	float range = 5f;

	[SerializeField]
	float feedback = 5f;

	[SerializeField]
	float powerDrain = 12f;

	MeshRenderer rend;

	[SerializeField]
	ParticleSystem eletricSparks;

	[SerializeField]
	AudioSource audio;

    void Start() {
		rend = GetComponent<MeshRenderer>();
		// Stored once as the lit reference: the flicker lerp gives black at 0 and this colour at
		// 1, and IntractEnd restores it.
		litColour = rend.material.GetColor("_EmissionColor");
        player = GameObject.FindGameObjectWithTag("Player").transform;

        power = FindObjectOfType<PowerManager>();
    }

	Color litColour;
	Transform player;

	float flicker;
	float flickerTarg;

	PowerManager power;

	override public void IntractStart() {
		eletricSparks.Play();

		audio.Play();
		audio.loop = true;
	}

	override public void IntractUpdate() {
		// Once flicker is within 0.1 of its target, a new random target is picked; otherwise
		// flicker eases toward it, and at 60 fps each frame closes about 42% of the gap.
		if (Mathf.Abs(flickerTarg - flicker) < 0.1f) {
			flickerTarg = Random.Range(0f, 1f);
		} else {
			flicker = Mathf.Lerp(flicker, flickerTarg, Time.deltaTime * 25f);
		}


		rend.material.SetColor("_EmissionColor", Color.Lerp(Color.black, litColour, flicker));

		power.ChargePower(powerDrain);
	}

	override public void IntractEnd() {
		rend.material.SetColor("_EmissionColor", litColour);
		eletricSparks.Stop();
		audio.loop = false;
		audio.Stop();
	}

	override public bool IntractValid() {
		feedback = Vector3.Distance(player.position, transform.position);

		if (Vector3.Distance(player.position, transform.position) < range) {
			return true;
		}

		return false;
	}

	//Debuging
	void OnDrawGizmosSelected() {
		//Display Reach
		Gizmos.DrawWireSphere(transform.position, range);
	}
}
