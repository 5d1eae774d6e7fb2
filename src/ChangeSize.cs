using UnityEngine;

/// <summary>
/// SizeIncrease may be negative to shrink the paddle. After it is added, each axis is raised back
/// to MinimalPaddleSize if it falls below.
/// </summary>
public class ChangeSize : PowerUpBase {

	public Vector3 SizeIncrease = Vector3.zero; // How to increase paddle size.
	public Vector3 MinimalPaddleSize = new Vector3(.4F, 1F, .4F); // Minimal size of paddle. Paddle can not be smaller then this.

	// Picks up power up and changes paddle size.
	protected override void OnPickup ()
	{
		// A Paddle must exist in the scene. FindObjectOfType returns null otherwise, and the scale
		// change below would throw.
		base.OnPickup ();

		// Find paddle.
		Paddle paddle = FindObjectOfType(typeof(Paddle)) as Paddle;

		// Change paddle size
		paddle.transform.localScale += SizeIncrease;

		// Make sure that the paddle is not smaller then minimal paddle width.
		if(paddle.transform.localScale.x < MinimalPaddleSize.x) {
			// Example: x of 0.5 plus an increase of -0.3 gives 0.2, which is raised to 0.4.
			Vector3 size = paddle.transform.localScale;
			size.x = MinimalPaddleSize.x;
			paddle.transform.localScale = size;
		}
		if(paddle.transform.localScale.y < MinimalPaddleSize.y) {
			Vector3 size = paddle.transform.localScale;
			size.y = MinimalPaddleSize.y;
			paddle.transform.localScale = size;
		}
		if(paddle.transform.localScale.z < MinimalPaddleSize.z) {
			Vector3 size = paddle.transform.localScale;
			size.z = MinimalPaddleSize.z;
			paddle.transform.localScale = size;
		}
	}
}
