using UnityEngine;

/// <summary>
/// Destroys its own GameObject `time` seconds after Start, so `time` must be set before Start runs.
/// </summary>
public class DestroyByTime : MonoBehaviour {
	
	public float time = 1f;
	// Use this for initialization
	void Start () {
		Destroy (gameObject, time);
	}


}
