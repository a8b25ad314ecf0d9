/*
 * Interactable that relays each interaction phase to a target Action and fires its own event key
 * on start. With Oneshot set, ending an interaction clears usable, so the object works only once.
 */
using UnityEngine;

public class IntractReciver : Intractable
{

    
        [SerializeField]
         Action targetObject;



        [SerializeField]
        bool Oneshot;

        public override void IntractStart()
        {
        Debug.Log("Intract on " + gameObject.name + " Called ");
            // The base event logic is repeated here instead of called, so the event fires before
            // the target's start handler runs.
            if (EventKey != string.Empty)
            {
            Debug.Log("Event:" + EventKey);
            EventManager.TriggerEvent(EventKey);
        }

            if (targetObject != null)
            {
            targetObject.IntractStart();
        }
            
        //Process Intraction Start

    }
        public override void IntractUpdate()
        {
            if (targetObject != null)
            {
                targetObject.IntractUpdate();
            }
            //Process Intraction Update

        }
        public override void IntractEnd()
        {
            if (targetObject != null)
            {
                
                targetObject.IntractEnd();
            }
            // Oneshot is applied at the end of the interaction, so the target still receives its
            // full start, update and end sequence.
            if (Oneshot)
            {
                usable = false;
            }
        //Process Intraction End
    }

    public override bool IntractValid()
    {
       // Validity comes from the target Action; without one, the event alone is always valid.
       return targetObject == null || targetObject.IntractValid();
    }
}
