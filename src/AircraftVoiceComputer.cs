/*
 * Queues voice clips for the player's aircraft and plays them one at a time. A coroutine started
 * by StartVoiceComputer checks every half second, plays the oldest clip, waits until it ends plus
 * VOICE_DELAY, and then removes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
[System.Serializable]
public class AircraftVoice
{
	public AudioClip _voice;
	
}

public class AircraftVoiceComputer : MonoBehaviour 
{
	public const int VOICE_PULL_UP = 1;
	public const int VOICE_MISSILE = 0;
    public const int VOICE_CAUTION = 2;
    public const int VOICE_ENEMYDEAD = 3;

    private List<AircraftVoice> Voices = new List<AircraftVoice>();
	private VehShip Vehicle;
	public const float VOICE_DELAY = 1f;
	
	public List<AircraftVoice> VoicesReference;
	
	public void StartVoiceComputer(VehShip vehicle)
	{
		Vehicle = vehicle;
		StartCoroutine (VoiceRoute ());
	}
	
	IEnumerator VoiceRoute()
	{
		if (Voices != null)
		{
			Voices.Clear();
		}

		while (true) 
		{
			yield return new WaitForSeconds(0.5f);
			if(Voices.Count > 0)
			{
				AircraftVoice voice = Voices.First ();
				if(voice != null)
				{
					AudioClip audioVoice = voice._voice;
					if (audioVoice != null)
					{
						AudioSource sound = BB_AudioSys.instance.Play(voice._voice, Camera.main.transform, 1f, 1f, true);
						while(sound != null && sound.isPlaying)
						{
							yield return null;
						}
						yield return new WaitForSeconds(VOICE_DELAY);
					}
					Voices.Remove(voice);
				}
			}
		}
	}
	
	public AircraftVoice GetVoice(int id)
	{
		// The VOICE_ constants index this inspector list, so it needs an entry at every index that
		// is used.
		return VoicesReference [id];
	}
	
	public void AddVoice(AircraftVoice voice)
	{
		// Clips are dropped before StartVoiceComputer sets the vehicle and for non-player
		// vehicles; duplicates are queued again.
		if (Vehicle == null || !Vehicle._isGlobalPlayer) 
		{
			return;
		}
		if (voice != null && voice._voice != null) 
		{
			Voices.Add (voice);
		}
	}
}
