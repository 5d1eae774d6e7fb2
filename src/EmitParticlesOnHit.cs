/*
 * Each collision emits NumberOfParticles particles and resets the shared touch_count and
 * is_touched, restarting Block's score streak.
 */
using UnityEngine;

[RequireComponent (typeof(ParticleSystem))]
public class EmitParticlesOnHit : MonoBehaviour {
	
	public int NumberOfParticles = 30;
	
	void OnCollisionEnter( Collision c )
	{
		GetComponent<ParticleSystem>().Emit(NumberOfParticles);
		GameBreakManager.touch_count = 0;
		GameBreakManager.is_touched = false;
	}
}
