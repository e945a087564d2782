/*
 * Exposes the applied music setting through a static instance set on wake.
 */
using UnityEngine;
using Tools.GameSettings;

public class BB_Settings : MonoBehaviour {
	public static BB_Settings instance;

	void Awake() {
		instance = this;
	}

	public bool GetMusicState() {
		return GameSettings.Settings.MusicEnabled.AppliedValue;
	}
}
