using UnityEngine;

public class LevelSettings : MonoBehaviour {

	public bool LockCursor = true;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		// Applied every frame so the cursor lock is restored if something else changes it.
		Screen.lockCursor = LockCursor;
	}
}
