using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animation))]
public class Block : MonoBehaviour
{
	public bool FallDown = false;
	[HideInInspector] public bool BlockIsDestroyed = false;

	private Vector3 velocity = Vector3.zero;

	// Update is called once per frame
	void Update()
	{
		// Make the block fall down if its our power up.
		if(FallDown && velocity != Vector3.zero) {
			transform.position += velocity * Time.deltaTime;
		}
	}

	void OnBecameInvisible()
	{
		// This only sets a flag; nothing here destroys the block.
		BlockIsDestroyed = true;
	}

	IEnumerator OnCollisionExit(Collision c)
	{
		if(GameBreakManager.is_touched)
		{
			// Score grows along a chain of hits that EmitParticlesOnHit resets. After a reset the
			// hits score 5, 5, 10, 15, as touch_count climbs 0, 1, 2, 3.
			GameBreakManager.instance.SetScore(5*GameBreakManager.touch_count);
		}else
		{
			GameBreakManager.instance.SetScore(5);
		}
		GameBreakManager.touch_count++;
		GameBreakManager.is_touched=true;

		// Disable overlaping collider, so we avoid collisions with multiple objects.
		GetComponent<Collider>().enabled = false;
		
		GetComponent<Animation>().Play();
		
		// The Animation must contain a clip named "Woggle", because its length is read here.
		yield return new WaitForSeconds(GetComponent<Animation>()["Woggle"].length);
		
		// If its our power up, it will not be destroyed
		// else we will destroy it.
		if(FallDown) {
			// Velocity is 1 to 2 times the impact velocity, plus a fixed -30 on z. Before this it
			// stays zero, so a power-up block does not move during the woggle.
			velocity = c.relativeVelocity * Random.Range(1F, 2F) + new Vector3(0F, 0F, -30F);
		} else {
			GetComponent<Renderer>().enabled = false;
		}
	}
}
