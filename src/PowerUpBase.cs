using UnityEngine;
using System.Collections;

/// <summary>
/// Base for falling power-ups. Each frame it moves toward negative z at DropSpeed units per second,
/// until it touches the object named "Paddle".
/// </summary>
[RequireComponent(typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource))]
public class PowerUpBase : MonoBehaviour {

	public AudioClip Sound = null;											// Sound when picks up power up.
	public float DropSpeed = 5;												// Speed at which power up drops to the bottom.

	void Start () {
		GetComponent<AudioSource>().playOnAwake = false;
	}

	protected virtual void Update () {
		transform.position += new Vector3(0F, 0F, -DropSpeed) * Time.deltaTime;
	}

	IEnumerator OnTriggerEnter(Collider other) {
		// Matches by GameObject name, not tag, so the paddle object must be named exactly
		// "Paddle".
		if(other.name == "Paddle") {
			// Modify game.
			OnPickup();

			// Stop power up, for some time, so it doesnt trigger collision again :)
			GetComponent<Collider>().enabled = false;
			GetComponent<Renderer>().enabled = false;
			
			// Play audio.
			AudioSource audio = GetComponent<AudioSource>();
			// Pitch follows timeScale, so the pickup sound slows down with slow motion.
			audio.pitch = Time.timeScale;
			audio.PlayOneShot(Sound);
			// Sound must be assigned, because its length is read here.
			yield return new WaitForSeconds(Sound.length);
			Destroy(gameObject);
		}
	}

	// Child classes override this method to do their unique action!
	protected virtual void OnPickup() {}
}
