using UnityEngine;

public class MoveCamera : MonoBehaviour
{
	
	public GameObject camera;     //Public variable to store a reference to the camera game object
	private Transform cameraTransform;     //Private variable to store the camera Transform component
	public GameObject target;   
	private Vector3 targetPosition; 
	public float speed; 



	// Use this for initialization
	void Start ()
	{
		cameraTransform = camera.transform;
		targetPosition = target.transform.position;
		// The orbit centre is sampled once, so later moves of the target are not followed.
		cameraTransform.LookAt (target.transform); 
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		//If left arrow is pressed, spin the camera around the object in one direction
		if (Input.GetKey(KeyCode.LeftArrow))
		{   
			cameraTransform.RotateAround (targetPosition, Vector3.up, speed * Time.deltaTime);  
		}
		
		//If right arrow is pressed, spin the camera around the object in the other direction
		if (Input.GetKey (KeyCode.RightArrow))  
		{ 
			cameraTransform.RotateAround (targetPosition, Vector3.up, -speed * Time.deltaTime); 
		}   
		
		//Zoom in camera by moving the camera forwards along its Z axis
		if (Input.GetKey (KeyCode.UpArrow)) 
		{
			// Zoom speed is fixed at 3 units per second and is not tied to speed.
			cameraTransform.Translate(Vector3.forward * Time.deltaTime * 3, Space.Self);
		}
		
		//Zoom out camera by moving the camera backwards along its Z axis
		if (Input.GetKey (KeyCode.DownArrow))
		{  
			cameraTransform.Translate(Vector3.back * Time.deltaTime * 3, Space.Self);
		} 
		
	}
	void OnGUI()
	{
		// Centres a 300-pixel-wide label; the shift by 1 halves the spare width.
		GUI.Label(new Rect((Screen.width - 300) >> 1, Screen.height - 100, 300, 100), "Use the arrow keys to move the camera");
	} 
}
