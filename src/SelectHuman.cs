using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks humans inside this trigger and selects the one at the smallest angle from the facing
/// direction.
/// </summary>
public class SelectHuman : MonoBehaviour{
    [SerializeField]
    List<Sentry_DoppleRef> surroundingDopples;
    [SerializeField]
    Sentry_DoppleRef currentDopple;

    //Visual
    [SerializeField]
    ParticleSystem effectSelected;

    [SerializeField]
    float angleLimit = 90;

    [SerializeField]
    float feed = 90;

    void Start() {
    }

    void Update() {
        // With no surrounding humans the selection clears, which makes GetCurrent return null.
        if (surroundingDopples.Count > 0) {
            FindClosest();
		} else {
            currentDopple = null;
		}


        if (currentDopple != null) {
            // Disabled humans send no OnTriggerExit, so they are pruned here once selected.
            if (!currentDopple.gameObject.activeSelf) {
                surroundingDopples.Remove(currentDopple);
                currentDopple = null;
            } else {
                CurrentEffect(true, effectSelected, currentDopple.transform);
            }
		} else {
            CurrentEffect(false, effectSelected, transform);
		}
    }
    
    void CurrentEffect(bool Active, ParticleSystem PartS, Transform TargetDop) {
		if (Active) {
            if(PartS.isStopped) {
                PartS.Play();
            }
			// Unlike Dopple's version, the effect stays unparented and is moved each frame.
			PartS.transform.position = TargetDop.position + Vector3.up;
		}


		if (!Active && PartS.isPlaying) {
			PartS.transform.parent = null;
			PartS.Stop();
		}
	}

    public Sentry_DoppleRef GetCurrent() {
        if (currentDopple != null) {
            return currentDopple;
        }
        return null;
    }

    void FindClosest() {
		//We'll always have at least one
		Sentry_DoppleRef foundClose = null;
		//Any closer will beat the worse
		float currentDist = Mathf.Infinity;
		for (int i = 0; i < surroundingDopples.Count; i++) {
			//Get Dir
			Vector3 localMove = surroundingDopples[i].transform.position - transform.position;
			// Flattened, so only the turn away from the facing counts, at any height.
			localMove.y = 0;
			//First chk local dis
			float locAng = Vector3.Angle(transform.forward, localMove);

			//Note the Distance In a line
			Debug.DrawRay(transform.position, localMove, Color.blue);
			Debug.DrawRay(transform.position + localMove, Vector3.up * locAng * 0.1f, Color.blue);
			//If the new object beats in distance, replace it
			if (locAng < currentDist) {
				currentDist = locAng;
				foundClose = surroundingDopples[i];
			}
		}

		currentDopple = foundClose;
        // The list is non-empty here, so foundClose is set unless every angle is NaN.
        Debug.DrawRay(currentDopple.transform.position, Vector3.up * 11, Color.magenta);
	}

	float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		//Collect position of up (0 to 1)
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		//The Value of Perp relative to up
		float dir = Vector3.Dot(perp, up);
		//Return Directional Conversion
		return dir;
	}


    void OnTriggerEnter(Collider Other) {
        // A human whose collider enters twice before leaving is listed twice; Remove then drops
        // only one entry.
        if (Other.GetComponent<Sentry_DoppleRef>()) {
            surroundingDopples.Add(Other.GetComponent<Sentry_DoppleRef>());
        } 
    }

    void OnTriggerExit(Collider Other) {
        if (Other.GetComponent<Sentry_DoppleRef>()) {
            surroundingDopples.Remove(Other.GetComponent<Sentry_DoppleRef>());
        } 
    }
}
