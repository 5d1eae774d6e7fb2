using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class PlayMusic : MonoBehaviour {

	public AudioClip BackgroundMusic; // Background music.
	AudioSource _localAudio; // Audio source.


	// Init variables, play music.
	void Start () {

		// Grab AudioSource & loop!
		_localAudio = GetComponent<AudioSource>();
		_localAudio.loop = true;

		// Set clip & play!
		_localAudio.clip = BackgroundMusic;
		_localAudio.Play();
	}


	// Update pitch to match.
	void Update () {
		// Set every frame, so the music follows any slow-motion or pause change to timeScale.
		_localAudio.pitch = Time.timeScale;
	}
}
