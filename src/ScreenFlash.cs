using UnityEngine;
using System.Collections;

/// <summary>
/// Flashes by swapping the main camera's background color. The flash shows only where that camera
/// clears to a solid color.
/// </summary>
public class ScreenFlash : MonoBehaviour {

	public float FlashDuration = 0.05F;															// Flash off/on duration.
	public Color FlashColor = Color.white;													// Flash color.
	Color originalColor;																						// Camera original color.

	void Start () {
		// Every flash restores the color read here. Background changes made after Start are
		// overwritten by the next flash.
		originalColor = Camera.main.backgroundColor;
	}

	// This is special type of effect. Its only goal is to tint
	// the screen, it doesnt create shader affects, it doesnt do any
	// post processing effects. It simply changes the camera backgroundColor.
	// The cool thing is that, it also
	// can be slow-mo'ed. Everything that is related to Time class can be slow-mo'ed :)
	public void Flash() {

		// If there is a routine that is running, it is well, probably time to stop it.
		StopAllCoroutines();
		// Stopping first keeps two flashes from interleaving. A flash cut off mid-way is replaced
		// by a new one that still ends on originalColor.
		StartCoroutine(DoFlash());
	}


	// This couroutine changes the camera background color.
	IEnumerator DoFlash() {

		// Turn it on!
		Camera.main.backgroundColor = FlashColor; // Turn it on!
		// WaitForSeconds uses scaled time, so a timeScale of 0 holds the flash. The full
		// on-off-on-off sequence takes 3 × FlashDuration, which is 0.15 s by default.
		yield return new WaitForSeconds(FlashDuration);

		// Turn it off!
		Camera.main.backgroundColor = originalColor;
		yield return new WaitForSeconds(FlashDuration); // Wait!

		// And on!
		Camera.main.backgroundColor = FlashColor;
		yield return new WaitForSeconds(FlashDuration); // Wait!

		// And off!
		Camera.main.backgroundColor = originalColor;
	}
}
