using UnityEngine;

/// <summary>
/// The main panel's chat window: the chat button opens it and closes it again.
/// </summary>
public class MainMenuUIChatWindow : MonoBehaviour
{
    [SerializeField] private GameObject _window;

    public void ToogleMenu()
    {
        _window.SetActive(!_window.activeSelf);
    }
}
