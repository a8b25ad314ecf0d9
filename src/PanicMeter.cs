/*
 * Tracks a panic value in -5..100 and eases a slider toward it each frame. AddPainc adds a
 * per-second rate, and AddPaincOneShot adds a lump at most once per panicLeeway seconds. Rising
 * above 99 fires GameFailed_End once, and the FinalPanic event resets panic to zero and suppresses
 * that ending.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanicMeter : MonoBehaviour {

    [SerializeField]
    Slider powerDisplay;


    [SerializeField]
    [Range(-5,100)]
    float power = 100;

	private float countdownPanic;
	[SerializeField]
	[Tooltip("How many times after a mager panic, can another panic be induced")]
	private float panicLeeway = 3;
	private bool panicable = true;
	[SerializeField]
	private bool EndDisabled = false;
    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        power = Mathf.Clamp(power, -5, 100);
        powerDisplay.value = Mathf.Lerp(powerDisplay.value, power, Time.deltaTime * 5);

		if (!panicable) {
			countdownPanic -= Time.deltaTime;
			if (countdownPanic <= 0) {
				panicable = true;
			}
		
		}

		// EndDisabled latches, so the failure event is sent only once, even if panic stays high.
		if (!EndDisabled && power > 99) {
			EventManager.TriggerEvent ("GameFailed_End");
			EndDisabled = true;
		}
    }
	public void AddPaincOneShot(float Amount){
		if (panicable)
		{
			power += Amount;
			countdownPanic = panicLeeway;
			panicable = false;
		}
	}
	public void AddPainc(float Amount){
		power += Amount * Time.deltaTime;
	}
	void FinalPanic()
	{
		power = 0;
		EndDisabled = true;
	}
    void OnEnable()
    {
		EventManager.StartListening ("FinalPanic", FinalPanic);
    }

    void OnDisable()
    {
		EventManager.StopListening ("FinalPanic", FinalPanic);
    }

}
