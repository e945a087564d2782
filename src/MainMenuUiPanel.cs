/*
 * Describes one menu panel tied to a UserInterfaceState, with extra panels that open alongside it.
 * Opening and closing both go through PanelState, which skips panels marked IgnoreHidding unless
 * force is passed.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MainMenuUiPanel
{
    public GameObject Panel;
    public MainMenuUiState.UserInterfaceState panelType;
    [Header("Panels will be showed with this panel")] 
    public List<GameObject> AdditionPanels;
    public bool IgnoreHidding = false;


    public bool isMainPanel = false;

    
    public void PanelState(bool state,bool force=false)
    {
        // With IgnoreHidding set, ClosePanel() does nothing, while ClosePanel(true) hides the
        // panel.
        if (!IgnoreHidding || force)
        {
            if (Panel.gameObject.activeSelf != state)
            {
                Panel.gameObject.SetActive(state);
            }

            // Addition panels are switched on with the main one but left as they are when it
            // closes.
            if (state)
            {
                foreach (GameObject gameObject in AdditionPanels)
                {
                    gameObject.gameObject.SetActive(state);
                }
            }
        }
       
    }

    public void OpenPanel(bool force=false)
    {
        PanelState(true, force);
    }

    public void ClosePanel(bool force = false)
    {
        PanelState(false, force);
    }

    public bool GetPanelState()
    {
        return Panel.activeSelf;
    }

    public bool IsMainPanel()
    {
        return isMainPanel;
    }
}
