/*
 * Shows one tutorial panel at a time and can ramp game time down while it is shown. EnableTutorial
 * hides all panels, shows the chosen one and starts the slow-down if asked. A click anywhere or a
 * pointer click on this object calls Skip, which hides the panels and restores full time. Pause
 * first stops any running ramp, so a newer request always replaces an older one.
 */
using _3DArmory;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiTurotial : MonoBehaviour, IPointerClickHandler
{
    public List<RectTransform> _tutorialPanel;
    public event System.Action OnShowTutorial = () => { };
    public event System.Action OnSkipTutorial = () => { };

    [SerializeField]
    float slowingTimeSpeed = 5f;

    private void OnDestroy()
    {
        // Restores normal time if the object is destroyed while time is slowed.
        Pause(false);
    }

    private void Update()
    {
        // Any left click or touch anywhere dismisses the shown tutorial, not only clicks on the panel.
        if (Input.GetMouseButtonDown(0))
        {
            Skip();
        }
    }

    private void DisableAllTurials()
    {
        foreach (var panel in _tutorialPanel)
        {
            panel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Single-argument calls bind here under C# overload rules and always pause.
    /// </summary>
    public void EnableTutorial(int index)
    {
        EnableTutorial(index, true);
    }

    public void EnableTutorial(int index, bool pause = true)
    {
        Pause(pause);
        DisableAllTurials();
        // An index outside the list throws.
        _tutorialPanel[index].gameObject.SetActive(true);
        OnShowTutorial();
    }

    public void OnPointerClick(PointerEventData evd)
    {
        Skip();
    }

    public void Skip()
    {
        // Only a shown panel is skipped, once.
        if (!_tutorialPanel.Exists(panel => panel.gameObject.activeSelf))
            return;
        OnSkipTutorial();
        DisableAllTurials();
        Pause(false);
    }

    private void Pause(bool pause)
    {
        // Cancels any running ramp before starting a new one or restoring time.
        StopAllCoroutines();
        if (pause)
        {
            StartCoroutine(PauseCoroutine());
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private IEnumerator PauseCoroutine()
    {
        while (Time.timeScale > .2f)
        {
            float currentTimescale = Time.timeScale;
            // Uses unscaled time so the ramp keeps its pace as time slows: from 1.0 it drops 1.5
            // per real second, reaching 0.2 in about 0.53 s.
            currentTimescale = currentTimescale - (Time.unscaledDeltaTime * 1.5f);
            Time.timeScale = Mathf.Clamp(currentTimescale, 0, 1);
            yield return null;
        }
        // Finishes at a near-stop rather than 0, so scaled time still advances slightly.
        Time.timeScale = 0.001f;
    }
}
