/*
 * On start, tints this renderer's material a random opaque RGB color.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour {

	void Start()
	{
		GetComponent<Renderer>().material.color = new Color(Random.value, Random.value, Random.value);
	}
}
