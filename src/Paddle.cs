using UnityEngine;

public class Paddle : MonoBehaviour {

	public float freedom = 19.25f;

	/// <summary>
	/// The first press does nothing. Following the pointer starts only after that press is
	/// released.
	/// </summary>
	bool isFirstTap = true;

	void Update()
	{
		if(Input.GetMouseButton(0) && !isFirstTap)
		{
			// Find mouse position in world space.
			Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			// Create plane to calculate where
			// mouse is in world space.
			Plane mousePlane = new Plane(Vector3.up, transform.position);
			float distance;
			
			// The plane is horizontal through the paddle, and only the hit point's x is taken. y
			// and z stay as they were.
			if(mousePlane.Raycast(mouseRay, out distance))
			{
				// Find a point where the ray hit the plane.
				Vector3 mousePos = transform.position;
				mousePos.x = mouseRay.GetPoint(distance).x;
				
				// Update paddle position.
				transform.position = mousePos;
			}
			
			// Clamp position.
			Vector3 p = transform.position;
			// Keeps x within ±freedom; with the default 19.25 that is -19.25 to 19.25.
			if(Mathf.Abs(p.x) > freedom) {
				p.x = Mathf.Clamp(transform.position.x, -freedom, freedom);
				transform.position = p;
			}
		}

		if (Input.GetMouseButtonUp(0) && isFirstTap) {
			isFirstTap = false;
		}
	}
}
