/// <summary>
/// Bystander states, written by Sentry_Agent and mirrored by Sentry_Animations.
/// </summary>
public enum AIModes
{
    Idle,
    Detecting,
    Fright,
    Faint,
    ReactToFaint,
    POITravel,
    POIObserve
}
