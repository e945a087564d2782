/*
 * Hides its GameObject at graphics level 0, checked once at Start only.
 */
using UnityEngine;

using Tools.GameSettings;

public class WeatherEffectController : MonoBehaviour
{
	void Start ()
	{
        bool settingEnabled = GameSettings.Settings.GraphicsLevel.AppliedValue > 0;
		gameObject.SetActive(settingEnabled);
	}
}
