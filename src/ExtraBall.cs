using UnityEngine;

public class ExtraBall : PowerUpBase {
	
	public GameObject BallPrefab = null;										// Prefab of ball.
	
	// Picks up power up and spawns additional ball.
	protected override void OnPickup ()
	{
		base.OnPickup ();
		
		// Instantiate ball.
		GameObject ball = Instantiate(BallPrefab, transform.position, Quaternion.identity);
		// BallPrefab must carry a Ball component. The new ball is launched from the power-up's
		// position.
		ball.GetComponent<Ball>().Launch();
	}
}
