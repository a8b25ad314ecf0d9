/*
 * Shows timed text prompts. Each NewPrompt call cancels the running prompt, fades the panel and
 * text in over fadeTime, and holds for PromptTime seconds. It then fades out and fires the stored
 * follow-up event through EventManager. The two-argument overload leaves no follow-up, and
 * MakeVisable and MakeInvisable switch both graphics instantly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class PromptManager : MonoBehaviour {
	[SerializeField]
	private Image visuals;

	[SerializeField]
	private Text visualsText;

	[SerializeField]
	Color targetColour;

	[SerializeField]
	bool active;

	[SerializeField]
	[Range(0, 1)]
	float fadeTime = 0.2f;

	[SerializeField]
	Text promptText;

	string eventAfter;

	void Start() {
		// Hides both graphics at once so nothing shows until the first prompt.
		visuals.CrossFadeColor(Color.clear, 0, false, true);
		visualsText.CrossFadeColor(Color.clear, 0, false, true);
	}

	void Update() {

	}

	public void NewPrompt(string NewText, float PromptTime, string EventAfter) {
        eventAfter = EventAfter;
        // The running prompt is the only coroutine here; stopping it keeps it from fading or
        // firing the new prompt's follow-up early.
        StopAllCoroutines();
        StartCoroutine(TimedPrompt(NewText, PromptTime));
    }

    public void NewPrompt(string NewText, float PromptTime) {
        eventAfter = string.Empty;
        StopAllCoroutines();
        StartCoroutine(TimedPrompt(NewText, PromptTime));
    }

	public void MakeVisable() {
		visuals.CrossFadeColor(Color.white, 0, false, true);
		visualsText.CrossFadeColor(Color.white, 0, false, true);
	}

	public void MakeInvisable() {
		visuals.CrossFadeColor(Color.clear, 0, false, true);
		visualsText.CrossFadeColor(Color.clear, 0, false, true);
	}


	/// <summary>
	/// With fadeTime 0.2 and PromptTime 1, a prompt runs 1.4 seconds: 0.2 fading in, 1 held, 0.2
	/// fading out.
	/// </summary>
	IEnumerator TimedPrompt(string NewText, float PromptTime) {
		visuals.CrossFadeColor(Color.clear, 0, false, true);
		visualsText.CrossFadeColor(Color.clear, 0, false, true);

        promptText.text = NewText;

		visuals.CrossFadeColor(Color.white, fadeTime, false, true);
		visualsText.CrossFadeColor(Color.white, fadeTime, false, true);

        yield return new WaitForSeconds(fadeTime);
        
		promptText.text = NewText;

        yield return new WaitForSeconds(PromptTime);

		visuals.CrossFadeColor(Color.clear, fadeTime, false, true);
		visualsText.CrossFadeColor(Color.clear, fadeTime, false, true);

		yield return new WaitForSeconds(fadeTime);

        // The follow-up is taken and cleared before firing, so a handler that starts a new prompt
        // keeps its own event.
        string followUp = eventAfter;
        eventAfter = string.Empty;
        EventManager.TriggerEvent(followUp);
	}
}
