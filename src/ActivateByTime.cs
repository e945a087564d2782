/*
 * Sets ActivateObject to the opposite of Activate at start, then flips it to Activate after
 * TimeToActivate seconds, playing ActivateSound if one is set.
 */
using UnityEngine;

public class ActivateByTime : MonoBehaviour
{
	public GameObject	ActivateObject;
	public AudioClip	ActivateSound;
	public bool		Activate = true;
	public float		TimeToActivate = 3.0f;

	void Start ()
	{
		ActivateObject.SetActive(!Activate);
	}
	
	// Update is called once per frame
	void Update ()
	{
		TimeToActivate -= Time.deltaTime;
		
		if (TimeToActivate <= 0.0f)
		{
			ActivateObject.SetActive(Activate);
			if(ActivateSound != null)
			{
				BB_AudioSys.instance.Play(ActivateSound, transform, 1.0f, 1.0f, true);
			}
			// Removing this component stops Update, so the switch happens only once.
			Destroy(SafeGetComponent.GetComponentSafe<ActivateByTime>(gameObject));
		}
	}
}
