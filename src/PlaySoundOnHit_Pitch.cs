using UnityEngine;

/*
	Use this class to play sound on every hit.
	Good for things like wall hit, bounces, crashes etc.
	This class introduced the Pitch functionality. After sound is played, the
	pitch is increased by PitchStep. When pitch reaches Maximum, it will be reset.
	Use this class to create Shepherd's tone.
*/
[RequireComponent (typeof(AudioSource))]
public class PlaySoundOnHit_Pitch : MonoBehaviour {
	public AudioClip Sound; // Sound to play.
	/// <summary>
	/// Static, so every instance shares one rising pitch, and a hit on any of them advances it.
	/// </summary>
	public static float pitch = 1.0f; // Sound pitch, global.
	public float PitchStep = 0.05f; // How much we have to increase pitch on hit.
	public float MaxPitch = 1.3f; // Maximum pitch.
	void OnCollisionEnter( Collision c ) 
	{
		// Get Audio Source
		AudioSource audio = GetComponent<AudioSource>();
		
		// Increase pitch
		pitch +=  PitchStep;
		// With the defaults the pitch steps 1.05, 1.10 and so on until it passes MaxPitch, then
		// drops back to 1. timeScale is not applied here.
		if(pitch > MaxPitch)
			pitch = 1;
		
		// Set new pitch....
		audio.pitch = pitch;
		
		// Play sound.
		audio.PlayOneShot(Sound);
	}
}
