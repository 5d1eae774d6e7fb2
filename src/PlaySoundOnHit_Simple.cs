using UnityEngine;

/*
	Use this class to play sound on every hit.
	Good for things like wall hit, bounces, crashes etc.

	Note! This class is simple, do not use this if you want to increment pitch on hit!
	Use the class with the 'Pitch' label for that.
*/
[RequireComponent (typeof(AudioSource))]
public class PlaySoundOnHit_Simple : MonoBehaviour {
	public AudioClip Sound; // Sound to play.
	/// <summary>
	/// Pitch is set from timeScale on every hit, so sounds slow with slow motion. No state is kept
	/// between hits.
	/// </summary>
	void OnCollisionEnter( Collision c ) 
	{
		// Get Audio Source!
		AudioSource audio = GetComponent<AudioSource>();
		
		// Modify pitch to match game!
		audio.pitch = Time.timeScale;
		
		// Play sound!
		audio.PlayOneShot(Sound);
	}
}
