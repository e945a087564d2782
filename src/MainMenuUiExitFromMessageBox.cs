using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "quit?" box: the back button (Escape) opens or closes it. Accepting runs OnQuitAcceptCustomAction when one
/// is set (the battle HUD leaves the battle), else quits the application.
/// </summary>
public class MainMenuUiExitFromMessageBox : MonoBehaviour
{
    public GameObject _box;
    public Button _acceptButton;
    public Button _cancelButton;

    public Action OnQuitAcceptCustomAction { get; set; }

    void Awake()
    {
        _acceptButton.onClick.AddListener(OnAccept);
        _cancelButton.onClick.AddListener(() => _box.SetActive(false));
        _box.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            _box.SetActive(!_box.activeSelf);
        }
    }

    void OnAccept()
    {
        _box.SetActive(false);
        if (OnQuitAcceptCustomAction != null)
        {
            OnQuitAcceptCustomAction();
        }
        else
        {
            Application.Quit();
        }
    }
}
