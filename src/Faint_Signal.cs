/*
 * Marks a fainted body that sentries can discover once. The first Seen call posts a prompt, adds
 * 55 panic, calls FaintVanish on self and hides this object. Later calls do nothing because seen
 * stays true. The FinalPanic event also hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Faint_Signal : MonoBehaviour
{
    [SerializeField]
    Sentry_Agent self;
    [SerializeField]
    AI_IntrestPoint poi;
    [SerializeField]
    bool seen;
    [SerializeField]
    PanicMeter panic;
    PromptManager prompt;
    // Start is called before the first frame update

    private void Start()
    {
        panic = FindObjectOfType<PanicMeter>();
    }
    void Awake()
    {
        
        prompt =FindObjectOfType<PromptManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void TriggerIntialNoise()
    {
        poi.IntractStart();
    }
    public bool CheckValid()
    {
        return !seen;
    }

    public void Seen()
    {
        // prompt is found in Awake and panic in Start, so both must exist in the scene before a
        // sighting.
        if(!seen)
        {
            seen = true;
            Debug.Log("________Faint SOund");
            prompt.NewPrompt("A fainted body was found!!", 1);
            panic.AddPaincOneShot(55f);
            self.FaintVanish();
            gameObject.SetActive(false);
        }

    }

    void FinalPanic()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        EventManager.StartListening("FinalPanic", FinalPanic);
    }
    /// <summary>
    /// Deactivating the object in Seen or FinalPanic also runs this, so the listener is dropped
    /// then.
    /// </summary>
    private void OnDisable()
    {
        EventManager.StopListening("FinalPanic", FinalPanic);
    }
}
