// Plays the destroy game's sound effects.
using UnityEngine;

/// <summary>
/// Plays sound effects through its AudioSource. Instance is the latest one awakened.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour {

    public static AudioManager Instance;

    public AudioSource Source;

    void Awake() {
        Instance = this;
        if (Source == null) {
            Source = GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Plays clip at volume. oneShot lets it overlap what is already playing; otherwise it takes
    /// over the source.
    /// </summary>
    public void PlaySound(AudioClip clip, float volume, bool oneShot) {
        if (clip == null || Source == null) {
            return;
        }
        Source.volume = volume;
        if (oneShot) {
            Source.PlayOneShot(clip);
        } else {
            Source.clip = clip;
            Source.Play();
        }
    }
}
