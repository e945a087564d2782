/*
 * Shows the main-menu panel that matches the state held by a MainMenuUiState in the scene, opening
 * that panel's addition panels and closing the others. It applies the current state when enabled,
 * follows onStateChanged while enabled, and passes each applied state on to onMenuChanged. The
 * first change shown without a fade turns fading on for every later change.
 */
using System;
using System.Collections.Generic;
using ModernWarplanes;
using UnityDI;
using UnityEngine;

public class MainMenuUiBehaviour : MonoBehaviour
{
    /// <summary>
    /// Speed passed to ScreenFade.FadeOut when a closed panel is opened with fading.
    /// </summary>
    public const float FADEOUTSPEED = 1;
    public List<MainMenuUiPanel> PanelsList;
    public MainMenuUiBuyEffect buyEffect;
    private MainMenuUiPanel _currentPanel;
    /// <summary>
    /// Gets each state applied by UpdateState, after the panels have switched.
    /// </summary>
    public Action<MainMenuUiState.UserInterfaceState> onMenuChanged;
    private MainMenuUiState _uiStateBehaviour;
    

    [Dependency]
    private IngameEventController _ingameEventController;
    private static bool inited;

    protected void Awake()
    {
        // Found once here and then shared by OnEnable, OnDisable and UpdateState.
        _uiStateBehaviour = FindObjectOfType<MainMenuUiState>();
    }

    private void OnEnable()
    {
        UpdateState(_uiStateBehaviour.UiState);
        if (_uiStateBehaviour != null)
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable keeps state changes from
            // reaching a disabled menu.
            _uiStateBehaviour.onStateChanged += UpdateState;
        }
    }

    private void OnDisable()
    {
        if (_uiStateBehaviour != null)
        {
            _uiStateBehaviour.onStateChanged -= UpdateState;
        }
    }

    private void Start()
    {
        // BuildUp has to run before the event controller is used on the next line.
        ContainerHolder.Container.BuildUp(this);
        _ingameEventController.TryShowEvent(true);
    }

    private void UpdateState(MainMenuUiState.UserInterfaceState intefraceState)
    {
        // Example: if GetFadeoutChangeState is false, the panel opens with no fade and the flag is
        // then set true, so the next change fades.
        var fadeOut = _uiStateBehaviour != null && _uiStateBehaviour.GetFadeoutChangeState();
        OpenPanel(intefraceState, true, fadeOut);
        if (!fadeOut && _uiStateBehaviour != null)
        {
            _uiStateBehaviour.SetFadeoutChangeState(true);
        }
        if (onMenuChanged == null) return;
        onMenuChanged(intefraceState);
    }

    private void CloseAllPanels(bool force = true)
    {
        foreach (var panel in PanelsList)
        {
            panel.ClosePanel(force);
        }
    }

    public MainMenuUiPanel GetPanelByState(MainMenuUiState.UserInterfaceState intefraceState)
    {
        // Find returns the first panel of that type, or null if there is none.
        return PanelsList.Find(x => x.panelType == intefraceState);
    }

    private MainMenuUiPanel OpenPanel(MainMenuUiState.UserInterfaceState intefraceState, bool closeAllOtherPanels = true, bool fadeOut = true, bool force = false)
    {
        var CurrentPanel = GetPanelByState(intefraceState);
        if (CurrentPanel == null)
        {
            Debug.LogError("Currend panel by state: " + intefraceState + " is null");
            return null;
        }

        // проверяем открыты ли панели которые дожны быть открыты в этой панели
        foreach (var panel in PanelsList)
        {
            // When other panels are to be closed, a panel whose gameObject is one of the target's
            // AdditionPanels is opened and every other non-target panel is closed.
            if (panel.panelType != intefraceState && closeAllOtherPanels)
            {
                var isAdditionPanel = false;

                foreach (var Additionpanel in CurrentPanel.AdditionPanels)
                {
                    if (Additionpanel.gameObject == panel.Panel.gameObject)
                    {
                        panel.OpenPanel(force);
                        isAdditionPanel = true;
                    }
                }

                if (!isAdditionPanel)
                {
                    panel.ClosePanel(force);
                }
            }
            else
            {
                // The fade runs only when the target panel is closed right now, so reopening a
                // panel that is already open does not fade.
                if (fadeOut && !panel.GetPanelState())
                {
                    //окно меняется после fadeout'а
                    ScreenFade.FadeOut(FADEOUTSPEED);
                }
                
                panel.OpenPanel(force);
                // The panel that last went through this branch is what GetCurrentPanel returns.
                _currentPanel = panel;
            }
        }
        return CurrentPanel;
    }

    public MainMenuUiPanel GetCurrentPanel()
    {
        return _currentPanel;
    }
}
