/*
 * Runs every PlayerUpdates component's per-frame logic from one Update, and pauses all of it while
 * in cutscene mode, which two named EventManager events switch on and off.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    [SerializeField] PlayerUpdates[] playerScripts;
    [SerializeField] bool cutsceneMode;

    private void Start()
    {
        // Replaces any inspector list with the active PlayerUpdates found once at Start, so ones
        // created later are not driven.
        playerScripts = FindObjectsOfType<PlayerUpdates>();
    }

    void Update()
    {
        if (!cutsceneMode)
        {
            foreach (PlayerUpdates script in playerScripts)
            {
                script.PlayerUpdate();
            }
        }
    }
    public void CutsceneMode()
    {
        cutsceneMode = true;
    }
    public void PlayMode()
    {
        cutsceneMode = false;
    }

    private void OnEnable()
    {
        EventManager.StartListening("Player_CutsceneMode", CutsceneMode);
        EventManager.StartListening("Player_PlayMode", PlayMode);
    }
    private void OnDisable()
    {
        EventManager.StopListening("Player_CutsceneMode", CutsceneMode);
        EventManager.StopListening("Player_PlayMode", PlayMode);
    }
}
