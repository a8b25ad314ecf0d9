using UnityEngine;

/*
 * This Script does two things, 
 * Keeps in check the player characters visual status
 * and
 * monitors where a live/dopple/vamp the player is in the shows situation.
 */

public class PlayerVisable : MonoBehaviour {
	[SerializeField]
	LayerMask lightMask;

	[SerializeField]
	public bool inLight;

	[SerializeField]
	public bool doppled;
    
    [SerializeField]
    ParticleSystem shadowVisual;

    [SerializeField]
    SkinnedMeshRenderer rend;
    
    //Shade Determinates
    [SerializeField]
    Color shadeColor = Color.gray;
    
    [SerializeField]
    Color shadeGlow = Color.gray;

    //LightDeterminates
    [SerializeField]
    Color lightColor = Color.white; 


    void Start() {

	}

	/// <summary>
	/// Material colours are written every frame; rend.material gives this renderer its own material
	/// instance.
	/// </summary>
	void Update() {
		CheckLight();

		if (inLight) {
			//Add light color
			rend.material.SetColor("_EmissionColor", lightColor);
			rend.material.SetColor("_Color", Color.white);
            //stop some shadow color
            if (shadowVisual.isPlaying) {
                shadowVisual.Stop();
            }
		} else {
            //Reset light color
            rend.material.SetColor("_EmissionColor", shadeGlow);
            rend.material.SetColor("_Color", shadeColor);
            //Start Some shadow color
            if (shadowVisual.isStopped) {
				shadowVisual.Play();
            }
		}
	}

	void CheckLight() {
		// The probe is a 0.5 radius sphere one unit above the pivot along local up; any collider
		// on lightMask counts as lit.
		Collider[] hitSpheres = Physics.OverlapSphere(transform.position + transform.up, 0.5f, lightMask);
		if (hitSpheres.Length > 0) {
			inLight = true;
		} else {
			inLight = false;
		}
	}
}
