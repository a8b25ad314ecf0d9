/*
 * Plays one-shot clips through a single AudioSource: Step restores the pitch and volume read from
 * the source in Awake, while PlaySound applies per-clip values from parallel arrays.
 */
using UnityEngine;

public class AnimationSounds : MonoBehaviour
{
    [SerializeField] private AudioSource audio;
    [SerializeField] private AudioClip footStep;
    [SerializeField] private float defaultPitchs;
    [SerializeField] private float defaultVolumes;
    [SerializeField] private AudioClip[] sounds;
    [SerializeField] private float[] audioPitch;
    [SerializeField] private float[] audioVol;
    
    private float pitch;

    void Awake()
    {
        defaultVolumes = audio.volume;
        defaultPitchs = audio.pitch;
    }

    public void Step()
    {
        audio.pitch = defaultPitchs;
        audio.volume = defaultVolumes;
        audio.PlayOneShot(footStep);
    }
    public void PlaySound(int Index)
    {
        // One index selects all three entries, so the arrays must line up.
        audio.volume = audioVol[Index];
        audio.pitch = audioPitch[Index];
        audio.PlayOneShot(sounds[Index]);
    }
}
