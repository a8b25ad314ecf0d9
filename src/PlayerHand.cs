using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks the interactable nearest the facing direction inside a local box and drives its start,
/// update and end calls from one held button.
/// </summary>
public class PlayerHand : PlayerUpdates {
	[SerializeField]
	Intractable targetObject;

	[SerializeField]
	List<Intractable> targetList;

	[SerializeField]
	Vector3 selectRange;

	[SerializeField]
	Vector3 selectCenter;

	[SerializeField]
	string inputButton = "VampOne";

	[SerializeField]
	string pushButton = "Push";

	[SerializeField]
	SelectedObjedDisplay objDisplay;

    Transform targetDisplay;

	bool actionHappening;

    [SerializeField]
    bool handDisabled;

    [SerializeField]
    Animator anim;
    
	void Start() {

	}

	public override void PlayerUpdate() {

        if (!handDisabled) {
            if (targetList.Count > 0) {
                if (targetObject != null) {
                    //If the input pressed once
                    if (Input.GetButtonDown(inputButton)) {
                        actionHappening = true;
                        targetObject.IntractStart();
                        objDisplay.ClearObject();
                        //With the input pressed
                    } else if (Input.GetButton(inputButton) && actionHappening) {
                        // Holding the button keeps the action going only while the target reports
                        // it valid; once invalid the target is dropped.
                        if (targetObject.IntractValid()) {
                            targetObject.IntractUpdate();
                        } else {
                            targetObject.IntractEnd();
                            objDisplay.ClearObject();
                            actionHappening = false;
                            Debug.Log("End Action");
                            targetObject = null;
                        }
                        //When the input is let go, or went up while the hand was not ticked
                    } else if (actionHappening) {
                        targetObject.IntractEnd();
                        objDisplay.ClearObject();
                        actionHappening = false;
                    } else if (targetObject.CheckValid() && targetObject.SelectionVisual != null) {
                        objDisplay.NewObject(targetObject.SelectionVisual);
                    } else {
                        objDisplay.ClearObject();
                    }
                } else {
                    // No target (a destroyed one): no action can go on, and the scan below picks again.
                    actionHappening = false;
                    objDisplay.ClearObject();
                }
            } else {
                objDisplay.ClearObject();
            }
            //If We are not doing an action
            if (!actionHappening) {
                //Get the loacations near us
                GetIntratables();
                //If we find something
                if (targetList.Count > 0) {
                    //Target Closest To Face Direction
                    FindClosest();
                    //No Targets, Get Rid Of The Previous
                } else {
                    targetObject = null;
                }
            }

            if ((Input.GetButton(inputButton))) {
                anim.SetBool("Charging", true);
            } else {
                anim.SetBool("Charging", false);
            }
        } 
    }

	void GetIntratables() {
		//Scan near us
		Collider[] hitColliders = Physics.OverlapBox(transform.TransformPoint(selectCenter), selectRange, transform.rotation);
		//Clear Out last run
		targetList.Clear();
		//Check and record all that are valid
		foreach (Collider hitCollider in hitColliders) {
			// Pushable objects are left out here even when they are also Intractable.
			if (hitCollider.GetComponent<Intractable>() != null
					&& hitCollider.GetComponent<Pushable>() == null) {
				//Repatative Workhorse
				Intractable tempScan = hitCollider.GetComponent<Intractable>();
				if (tempScan.CheckValid()) {
					targetList.Add(tempScan);
				}
			}
		}
	}

	void FindClosest() {
		//We'll always have at least one
		Intractable foundClose = null;
		//Any closer will beat the worse
		float currentDist = Mathf.Infinity;
		for(int i = 0; i < targetList.Count; i++) {
			//Get Dir
			Vector3 localMove = targetList[i].transform.position - transform.position;
            // Sets y to the player's height rather than zeroing it, so the direction is not
            // flattened unless the player is at y = 0.
            localMove.y = transform.position.y;
            //First chk local dis
            float locAng = Mathf.Abs(AngleDir(transform.forward, localMove, transform.up));

			//Note the Distance In a line
			Debug.DrawRay(transform.position, localMove, Color.blue);
			Debug.DrawRay(transform.position + localMove, Vector3.up * locAng, Color.blue);
			//If the new object beats in distance, replace it
			if (locAng < currentDist) {
				currentDist = locAng;
				foundClose = targetList[i];
			} 
		}

		targetObject = foundClose;
	}

	/// <summary>
	/// Returns the signed length of fwd x targetDir along up, not an angle; for unit fwd and a
	/// target 2 units out at 90 degrees it gives plus or minus 2.
	/// </summary>
	float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up) {
		//Collect position of up (0 to 1)
		Vector3 perp = Vector3.Cross(fwd, targetDir);
		//The Value of Perp relative to up
		float dir = Vector3.Dot(perp, up);
		//Return Directional Conversion
		return dir;
	}

	void OnDrawGizmosSelected() {
		// Use the unity scene view axis.
		Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.localScale);
		Gizmos.matrix = rotationMatrix;
		
		// OverlapBox takes half extents, so the gizmo draws twice selectRange to match the scanned
		// box.
		Gizmos.DrawWireCube(selectCenter, selectRange * 2);
	}

	/// <summary>
	/// Ends any current interaction but keeps targetObject, which the next scan replaces once
	/// actionHappening is false.
	/// </summary>
	public void Reset() {
		if (targetObject != null) {
			targetObject.IntractEnd();
		}

		actionHappening = false;

		targetList.Clear();

		objDisplay.ClearObject();

		Debug.Log("Cleared Hand");
	}
}
