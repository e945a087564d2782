/*
 * Rotates its transform by vec degrees every frame, in local space.
 */
using UnityEngine;

public class Turnable : MonoBehaviour {

	public Vector3 vec;
	
	void Update ()
	{
		transform.Rotate(vec);
	}
}
