/*
 * Each collision adds one coin and spawns effect_obj at this object's position.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]
public class DropPowerUpOnHit : MonoBehaviour {

	public GameObject effect_obj;
	void OnCollisionEnter( Collision c )
	{
		GameBreakManager.instance.SetCoin(1);
		Instantiate(effect_obj,transform.position,Quaternion.identity);
	}
}
