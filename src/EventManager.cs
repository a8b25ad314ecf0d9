using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named game events: one multicast delegate per name. An empty name fires nothing, so a plain
/// prompt or an unset EventKey raises no follow-up.
/// </summary>
public static class EventManager
{
    static Dictionary<string, UnityAction> events = new Dictionary<string, UnityAction>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        events.TryGetValue(eventName, out UnityAction current);
        events[eventName] = current + listener;
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        if (events.TryGetValue(eventName, out UnityAction current))
        {
            events[eventName] = current - listener;
        }
    }

    public static void TriggerEvent(string eventName)
    {
        // The delegate is read once, so listeners that stop listening while it runs still finish
        // this round.
        if (eventName != string.Empty && events.TryGetValue(eventName, out UnityAction listeners) && listeners != null)
        {
            listeners();
        }
    }
}
