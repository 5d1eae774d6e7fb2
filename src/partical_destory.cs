using UnityEngine;

public class partical_destory : MonoBehaviour
{
	public float life_time;
	// Use this for initialization
	void Start()
	{
		// Destroys the whole GameObject life_time seconds after Start. A value of zero destroys it
		// at the end of the frame.
		Destroy (this.gameObject, life_time);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
