/*
 * Drives an upgrade button. It shows a localized caption and, while the upgrade controller is in
 * the Upgrading state with time left, a countdown that a coroutine updates once a second.
 * Initialize sets the caption key and whether the timer row may show. OnEnable restarts the timer
 * and the caption, and OnDisable stops the coroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class BuyUpgradeMenuButton : MonoBehaviour
{
    [SerializeField] Text _upgradeTime;
    [SerializeField] Text _upgradeCaption;

    Coroutine _timerCoroutine;

    string _captionKey = "upgrade";

    /// <summary>
    /// With showTimer true, InitializeTimer still hides the time text when no upgrade is running.
    /// </summary>
    public void Initialize (string captionKey, bool showTimer = true)
    {
        _captionKey = captionKey;

        _upgradeTime.gameObject.SetActive(showTimer);
        if (showTimer)
        {
            InitializeTimer();
        }

        _upgradeCaption.text = ScriptLocalization.Get(_captionKey);
    }

    /// <summary>
    /// This calls InitializeTimer whatever showTimer was last passed, so a running upgrade shows
    /// the countdown again on re-enable.
    /// </summary>
    void OnEnable ()
    {
        InitializeTimer();
        _upgradeCaption.text = ScriptLocalization.Get(_captionKey);
    }

    void OnDisable ()
    {
        if (_timerCoroutine != null)
        {
            StopCoroutine(_timerCoroutine);
        }
        _timerCoroutine = null;
    }

    /// <summary>
    /// A running countdown is stopped first, so repeated calls never leave two coroutines writing
    /// the same text.
    /// </summary>
    void InitializeTimer ()
    {
        if (_timerCoroutine != null)
        {
            StopCoroutine(_timerCoroutine);
        }
        _timerCoroutine = null;

        if (ModernWarplanes.Upgrades.UpgradesController.instance.state == ModernWarplanes.Upgrades.UpgradesController.State.Upgrading &&
            ModernWarplanes.Upgrades.UpgradesController.instance.upgradingTime.TotalSeconds > 0)
        {
            _upgradeTime.gameObject.SetActive(true);
            _timerCoroutine = StartCoroutine(UpdateTimer());
        }
        else
        {
            _upgradeTime.gameObject.SetActive(false);
        }
    }

    IEnumerator UpdateTimer ()
    {
        while (ModernWarplanes.Upgrades.UpgradesController.instance.state == ModernWarplanes.Upgrades.UpgradesController.State.Upgrading &&
            ModernWarplanes.Upgrades.UpgradesController.instance.upgradingTime.TotalSeconds > 0)
        {
            // The remaining time is cut to whole seconds: 125.7 seconds becomes a span of 125
            // seconds before formatting.
            System.TimeSpan timeStamp = new System.TimeSpan(0, 0, 0, (int)ModernWarplanes.Upgrades.UpgradesController.instance.upgradingTime.TotalSeconds);
            _upgradeTime.text = Utilities.TimeStampToTime(timeStamp);

            yield return new WaitForSeconds(1);
        }

        // Reached when the time runs out or the state leaves Upgrading, so the countdown hides
        // itself.
        _upgradeTime.gameObject.SetActive(false);
    }
}
