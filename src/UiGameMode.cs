using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Survival HUD: the seconds left before the first wave, then the number of the current wave.
/// </summary>
public class UiGameMode : MonoBehaviour
{
    public Text _startTimerText;
    public Text _waveText;

    /// <summary>
    /// Shows timeMax - tick; the countdown hides when it reaches 0.
    /// </summary>
    public void OnGameStartTick(int tick, int timeMax)
    {
        int left = timeMax - tick;
        _startTimerText.text = left.ToString();
        _startTimerText.gameObject.SetActive(left > 0);
    }

    public void OnWaveStarted(int wave)
    {
        _waveText.text = wave.ToString();
        _waveText.gameObject.SetActive(true);
    }
}
