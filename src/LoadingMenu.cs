using UnityEngine;

/// <summary>
/// Has no behaviour; the object only carries the component.
/// </summary>
public class LoadingMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
