using UnityEngine;
using Zigzag.Types;

namespace Zigzag
{
	/// <summary>
	/// A basic class for a block. Handles touch functions, hit animation, removal and the like.
	/// </summary>
	public class ZIRBlock : MonoBehaviour {
		/// <summary>
		/// An array of touch functions.
		/// </summary>
		public TouchFunction[] touchFunctions;

		/// <summary>
		/// The tag of the touch target.
		/// The GameObject this entity will interact with.
		/// </summary>
		public string touchTargetTag = "Player";

		/// <summary>
		/// The amount of times a Player needs to touch
		/// a block until it is removed.
		/// </summary>
		public int removeAfterTouches = 0;
		/// <summary>
		/// Set in Start from removeAfterTouches. A value of zero or less leaves the block in place
		/// however often it is touched.
		/// </summary>
		internal bool isRemovable = false;

		/// <summary>
		/// The AnimationClip is played when the object is touched 
		/// and is assigned a Hit Animation.
		/// </summary>
		public AnimationClip hitAnimation;

		/// <summary>
		/// The sound an object will make when hit.
		/// </summary>
		public AudioClip soundHit;

		/// <summary>
		/// A transform that plays an effect before the object is destroyed.
		/// </summary>
		public Transform deathEffect;

		public string soundSourceTag = "GameController";

		// Use this for initialization
		void Start () {
			if (removeAfterTouches > 0)
				isRemovable = true;
		}

		void OnTriggerEnter(Collider other)
		{
			if (other.tag == touchTargetTag)
			{
				foreach (TouchFunction _functions in touchFunctions)
				{
					// Entries with an empty tag or function name are skipped. For the others, an
					// object with that tag must exist, since FindGameObjectWithTag returns null
					// when none does.
					if (_functions.targetTag != string.Empty && _functions.functionName != string.Empty)
					{
						GameObject.FindGameObjectWithTag(_functions.targetTag).SendMessage(_functions.functionName, _functions.functionParameter);
					}
				}

				if (GetComponent<Animation>() && hitAnimation)
				{
                    GetComponent<Animation>().Stop();
                    // Stopping first restarts the hit animation on repeated touches. The clip must
                    // be added to this Animation under the same name.
                    GetComponent<Animation>().Play(hitAnimation.name);
				}

				if (isRemovable)
				{
					// Example: with removeAfterTouches at 3, the block is removed on the third
					// touch.
					removeAfterTouches--;
					if (removeAfterTouches <= 0)
					{
						if (deathEffect)
						{
							Instantiate(deathEffect, transform.position + new Vector3(0.0f, 0.5f, 0.0f), Quaternion.identity);
						}

						// Destroy takes effect at the end of the frame. The hit sound below still
						// plays, because it comes from the tagged source, not from this block.
						Destroy(gameObject);
					}
				}

				if (soundSourceTag != string.Empty && soundHit)
				{
					// The object tagged soundSourceTag must have an AudioSource.
					GameObject.FindGameObjectWithTag(soundSourceTag).GetComponent<AudioSource>().PlayOneShot(soundHit);
				}
			}
		}
	}
}
