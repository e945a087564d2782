using DraviBex.ChatClient;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main panel's chat window: the chat button opens it and closes it again. It shows the menu chat client's
/// messages and sends what is typed; a message that comes while it is closed lights the chat button's alert.
/// </summary>
public class MainMenuUIChatWindow : MonoBehaviour
{
    [SerializeField] private GameObject _window;
    [SerializeField] private ChatClientUnity _chatClient;
    [SerializeField] private Text _messages;
    [SerializeField] private InputField _input;

    private MainMenuUiMainPanelBehaviour _mainPanel;

    private void Awake()
    {
        _mainPanel = GetComponentInParent<MainMenuUiMainPanelBehaviour>();
        _chatClient.OnReceiveMessage += (fromUser, message) =>
        {
            _messages.text += fromUser + ": " + message + "\n";
            _mainPanel.SetChatAlertVisible(!_window.activeSelf);
        };
    }

    public void ToogleMenu()
    {
        _window.SetActive(!_window.activeSelf);
        _mainPanel.SetChatAlertVisible(false);
    }

    public void Send()
    {
        _chatClient.Send(_input.text);
        _messages.text += _chatClient.User + ": " + _input.text + "\n";
        _input.text = "";
    }
}
