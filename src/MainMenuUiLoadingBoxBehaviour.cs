/*
 * Shows or hides a loading panel, writes a message into its text box, and reports through State
 * whether the panel root is switched on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUiLoadingBoxBehaviour : MonoBehaviour {
    public bl_LoadingEffect _loadingEffect;

    public GameObject _loadingPanelRoot;
    public Text _loadingHeaderText;
    [SerializeField]
    private Text _messageBox;

    void Start()
    {
    }

    public void StateLoading(bool state)
    {
        _loadingPanelRoot.gameObject.SetActive(state);
    }

    public void ShowMessage(string msg)
    {
        _messageBox.text = msg;
    }

    public bool State
    {
        get
        {
            // activeSelf reads the root's own flag, so this stays true even while a parent hides
            // it.
            return _loadingPanelRoot.gameObject.activeSelf;
        }
    }
}
