/*
 * Data marker that links a spot to a Sentry_Agent and carries a public valid flag.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.PostProcessing;

public class TeleportSpot : MonoBehaviour
{

    Teleport teleportManager;
    [SerializeField]
    public Sentry_Agent connectAgent;

    public bool valid = true;
    
}
