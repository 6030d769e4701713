/*
 * Spins its object each frame around the axis at the given rate, scaled by frame time.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	public Vector3 axis;
	public float rate;

	
	void Update ()
	{
		transform.Rotate(axis * Time.deltaTime * rate);	
	}
}
