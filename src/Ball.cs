using UnityEngine;

/// <summary>
/// A breakout ball. Launch sends it off at speed along its start direction; the game plays on the
/// x-z plane, so the default direction leans toward +z, away from the paddle. A ball not yet
/// launched serves itself when the first press is released.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Ball : MonoBehaviour {

    public float speed = 20f;
    public Vector3 startDirection = new Vector3(1f, 0f, 1f);

    bool launched;

    void Update() {
        if (!launched && Input.GetMouseButtonUp(0)) {
            Launch();
        }
    }

    /// <summary>
    /// Sets the rigidbody's velocity to speed along the (normalized) start direction.
    /// </summary>
    public void Launch() {
        launched = true;
        GetComponent<Rigidbody>().velocity = startDirection.normalized * speed;
    }
}
