/*
 * Shows a prompt through PromptManager in four ways: on interaction, when the player enters its
 * trigger, when the EventKey event fires, or after autoTrigger seconds. With oneShot set, the
 * first of these marks it used and later ones do nothing. Start disables trigCol when trigColEvent
 * is empty, and EnableCol, run on trigColEvent, turns it back on while the trigger is unused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

public class PromptTrigger : Action {
	//One shot for character prompts or the like, will never be used again
	[SerializeField]
	PromptManager promptManager;

    [SerializeField]
	bool oneShot;

    bool used;

	[SerializeField]
	string promptText;

    [SerializeField]
	float promptTime = 5;


    [SerializeField]
    float autoTrigger;
    
    [SerializeField]
	string EventAfter;

	[SerializeField]
	string trigColEvent;

	[SerializeField]
	Collider trigCol;

    void Start() {
        // An autoTrigger of 0 means no timed prompt; a value of 3 shows the prompt 3 seconds after
        // Start unless it is already used.
        if(autoTrigger != 0) {
            StartCoroutine("autoPrompt");
        }

        if (trigColEvent == string.Empty && trigCol != null) {
            trigCol.enabled = false;
		}
    }

    IEnumerator autoPrompt() {
        yield return new WaitForSeconds(autoTrigger);
        if (!used) {
            promptManager.NewPrompt(promptText, promptTime, EventAfter);

            if (oneShot) {
                used = true;
            }
        }
    }

    override public void IntractStart() {
        if (!used) {
            Debug.Log("New Prompt-" + gameObject.name);
            promptManager.NewPrompt(promptText, promptTime, EventAfter);

            if (oneShot) {
                used = true;
            }
        }
    }

    /// <summary>
    /// Player contact goes through IntractStart so the oneShot rule applies the same way.
    /// </summary>
    void OnTriggerEnter(Collider col) {
        //Just Trigger
        if (col.tag == "Player") {
            IntractStart();
        }
    }

    public void EnableCol() {
        if (!used && trigCol) {
			trigCol.enabled = true;
		}
    }

	void OnEnable() {
		EventManager.StartListening(trigColEvent, EnableCol);
		EventManager.StartListening(EventKey, IntractStart);
	}

	void OnDisable() {
		EventManager.StopListening(trigColEvent, EnableCol);
		EventManager.StopListening(EventKey, IntractStart);
	}



}
