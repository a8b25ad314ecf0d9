/*
 * Shows a projected circle and button reminder objects around target while the ShowInfo button is
 * held, following target's X and Z at this object's own height. Two EventManager events set a
 * cutscene flag, and entering cutscene mode also snaps the circle to target and turns its
 * projector off.
 */
using UnityEngine;

public class SelectionCircle : PlayerUpdates
{
    [SerializeField] Transform target;

    Projector project;

    [SerializeField] GameObject[] buttonReminders;

    [SerializeField] bool cutsceneMode = false;

    private void Awake()
    {
        project = GetComponent<Projector>();
    }

    public override void PlayerUpdate()
    {
        // The projector turns on in the press frame; reminders appear from the next held frame,
        // since the branches exclude each other.
        if (Input.GetButtonDown("ShowInfo"))
        {
            transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
            project.enabled = true;
        }
        else if(Input.GetButton("ShowInfo"))
        {
            transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
            foreach(GameObject reminder in buttonReminders)
            {
                reminder.SetActive(true);
            }
        }
        else if (Input.GetButtonUp("ShowInfo"))
        {
            transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
            project.enabled = false;
            foreach (GameObject reminder in buttonReminders)
            {
                reminder.SetActive(false);
            }
        }
    }

    public void CutsceneMode()
    {
        cutsceneMode = true;
        transform.position = new Vector3(target.position.x, transform.position.y, target.position.z);
        // Guarded because this runs from an event and project is only set in Awake; reminders are
        // left as they are.
        if(project != null)
        {
            project.enabled = false;
        }
        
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
