using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Redwing/Systems/BB_Audio")]
public class BB_AudioSys : MonoBehaviour {
	public static BB_AudioSys instance;
	public float _soundVolume=0.6f;
	public float _soundTrackVolume = 1.0f;
	
	public bool _soundTrackEnable;
	public AudioClip[] _soundTrack;
	
	public AudioSource _soundTrackCurrent;
	
	private Camera _mainCamera;
	/// <summary>
	/// Camera.main is cached on first use and looked up again only after the cached camera is
	/// destroyed.
	/// </summary>
	private Camera mainCamera {
		get {
			if (_mainCamera == null) {
				_mainCamera = Camera.main;
			}			
			return _mainCamera;
		}
	}
	
	void Awake() {
		instance = this;
	}
	
	private List<AudioSource> _pool = new List<AudioSource>();
	private Dictionary<AudioSource, Coroutine> _pooling = new Dictionary<AudioSource, Coroutine>();
	
	void Update() {
		if (!_soundTrackEnable) return;
		// With no settings object present, music counts as switched on.
		bool musicstate = (BB_Settings.instance == null) || BB_Settings.instance.GetMusicState();
		
		if (!musicstate) return;
		
		// A new random track starts only once the current source reference is null; a looping
		// soundtrack keeps this field set, so no second track starts on top.
		if (_soundTrackCurrent == null && _soundTrack.Length > 0) {
			int music = Random.Range(0, _soundTrack.Length);
			_soundTrackCurrent = Play(_soundTrack[music], mainCamera.transform, _soundTrackVolume, 1, true, false);
		}
	}
	
	void OnDisable() {
		StopAllCoroutines();
	}
	
	/// <summary>
	/// Reuses the first live pooled source, moved onto the emitter, when one exists, otherwise creates a child "Audio" object on
	/// the emitter. Final volume is volume times _soundVolume, e.g. 1 * 0.6 = 0.6.
	/// </summary>
	public AudioSource Play(AudioClip clip, Transform emitter, float volume = 1, float pitch = 1, bool play=true, bool loop = false) {
		AudioSource source = null;
		// A pooled source dies with the emitter it was parented to.
		_pool.RemoveAll(pooled => pooled == null);
		
		if (_pool.Count == 0) {
			GameObject container = new GameObject("Audio");
			container.transform.position = emitter.position;
			container.transform.parent = emitter;
			source = container.AddComponent<AudioSource>();
		} else {
			source = _pool[0];
			source.transform.position = emitter.position;
			source.transform.parent = emitter;
			source.gameObject.SetActive(true);
			_pool.RemoveAt(0);
		}
		
		source.clip = clip;
		source.volume = volume * _soundVolume;
		source.pitch = pitch;

		if (play) source.Play();

		source.loop = loop;
		// Non-looping sources return to the pool after clip.length seconds; looping ones stay out
		// until pooled by hand.
		if (!loop)
			_pooling[source] = StartCoroutine(PoolAudio(source, clip.length));

		return source;
	}
	
	public void EnableSound(bool state) {
		AudioListener.pause = !state;
	}
	
	public void EnableSoundTrack(bool state) {
		if (!state) {
			if (_soundTrackCurrent!=null) {
				_soundTrackCurrent.Stop();
				PoolAudioNow(_soundTrackCurrent);	
			}
		}
		
		_soundTrackEnable = state;
	}
	
	/// <summary>
	/// Real-time wait equal to the clip length, so a pitch other than 1 changes when the source is
	/// pooled relative to the audible end.
	/// </summary>
	IEnumerator PoolAudio(AudioSource source, float clipLength) {
		yield return new WaitForSeconds(clipLength); 
		PoolAudioNow(source);
	}

	void PoolAudioNow(AudioSource source) {
		// A finished or stopped soundtrack frees the field, so Update can start the next track.
		if (source == _soundTrackCurrent) _soundTrackCurrent = null;
		// A source pooled before its clip ends drops its pending PoolAudio, which would pool it again
		// or stop it once reused.
		Coroutine pending;
		if (_pooling.TryGetValue(source, out pending)) StopCoroutine(pending);
		_pooling.Remove(source);
		source.gameObject.SetActive(false);
		_pool.Add(source);
	}
	
}
