using UnityEngine;

public class ScreenShaker : MonoBehaviour {

	public float Drag = 6F;
	public float Elasticity = 200F;

	Vector3 position = Vector3.zero;
	Vector3 velocity = Vector3.zero;

	void Start() {
		position = transform.position;
	}

	void Update() {
		// A damped spring on x and z pulls toward world zero, not toward the start position.
		velocity.x -= (position.x * Elasticity + velocity.x * Drag) * Time.deltaTime;
		velocity.z -= (position.z * Elasticity + velocity.z * Drag) * Time.deltaTime;
		position.x += velocity.x * Time.deltaTime;
		position.z += velocity.z * Time.deltaTime;
		transform.position = position;
	}

	/// <summary>
	/// The y part of power is ignored.
	/// </summary>
	public void Shake(Vector3 power) {
		velocity.x += power.x;
		velocity.z += power.z;
	}
}
