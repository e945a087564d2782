/*
 * Tracks missiles launched at a vehicle, which other code reports through AddAlert and
 * RemoveAlert, and derives an alert flag from whether any are still tracked. For the player's
 * vehicle it also drives a warning sound, a voice callout and the HUD missile warning, which shows
 * the distance to the nearest tracked missile. That nearest missile is recomputed by a coroutine
 * once per second and on each add or remove.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class AircraftAlertDetector : MonoBehaviour 
{
	public List<WeapBullet> _detectedLaunches = new List<WeapBullet> ();
	public VehShip Vehicle;
	UiPlayerAcircrafthud _vehicleHud;
	public bool _detectedAlert;
	public AudioClip _alertSound;
	AudioSource _alertSource;
	

	/// <summary>
	/// The sound, the HUD lookup, the nearest-missile coroutine and the death handler are set up
	/// only for the player's vehicle.
	/// </summary>
	void Start ()
	{		
		if (Vehicle._isGlobalPlayer)
		{
			if(_alertSound != null)
			{
				// This source is kept rather than restarted; UpdateAlert switches its volume
				// between 0 and 0.8.
				_alertSource = BB_AudioSys.instance.Play(_alertSound, Camera.main.transform, 0.0f, 1.0f, true, true);
			}
			
			_vehicleHud = FindObjectOfType<UiPlayerAcircrafthud> ();
			StartCoroutine(FindNearestRocketCour());
			
			Vehicle.OnDeath += delegate(VehShip veh) 
			{
				if (veh._isGlobalPlayer) 
				{
					_detectedLaunches.Clear ();
				}
			};
		}
	}
	
	Transform _nearestRocket;
	WaitForSeconds secondYield = new WaitForSeconds (1f);
	
	void LateUpdate()
	{
		UpdateAlert ();
	}
	IEnumerator FindNearestRocketCour()
	{
		while (true) 
		{
			FindNearestRocket();
			yield return secondYield;
		}
	}
	
	void FindNearestRocket()
	{
		// Drops entries for missiles destroyed since the last check, since Unity compares those
		// equal to null.
		_detectedLaunches.RemoveAll (x => (x == null));
		if (_detectedLaunches.Count > 0) 
		{
			_nearestRocket = _detectedLaunches.FindMin (x => Vector3.Distance (Vehicle.transform.position, x.transform.position)).transform;
		}
	}
	
	void UpdateAlert ()
	{
		// Every vehicle knows of missiles at it (an AI drops flares on it); the alarm and warning are the player's.
		_detectedAlert = _detectedLaunches.Count > 0;
		if (Vehicle != null && Vehicle._isGlobalPlayer) 
		{
			if(_alertSource != null)
			{
				_alertSource.volume = _detectedAlert ? 0.8f : 0.0f;
			}
			
			if (_vehicleHud != null) 
			{
				// With no nearest missile the distance reads 0, and the HUD shows that in its
				// danger colour.
				float _distanceToRocket = _nearestRocket == null ? 0f: Vector3.Distance (_nearestRocket.position, Vehicle.transform.position);
				_vehicleHud.UpdateMissileWarning (_detectedAlert, Mathf.RoundToInt (_distanceToRocket));
			}				
		}
	}

	public void AddAlert(WeapBullet bullet)
	{
		_detectedLaunches.Add (bullet);
		if (Vehicle != null && Vehicle._isGlobalPlayer) 
		{
			Vehicle._voiceComputer.AddVoice(Vehicle._voiceComputer.GetVoice(AircraftVoiceComputer.VOICE_MISSILE));
		}
		FindNearestRocket ();
		UpdateAlert ();	
	}

	public void RemoveAlert(WeapBullet bullet)
	{
		// Removes every copy, so a missile that was added twice is fully cleared.
		_detectedLaunches.RemoveAll (x => (x == bullet));
		FindNearestRocket ();
		UpdateAlert ();
	}

	public bool HasAlert()
	{
		return _detectedAlert;
	}
}
