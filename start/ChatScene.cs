// The chat's part of the menu: the menu's chat client, which the ChatExample beside it connects to the chat server
// stand-in (127.0.0.1 at its port setting, CHAT_PORT), and the main panel's chat window: its messages, input and Send.
using Chat;
using DraviBex.ChatClient;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    private static void MenuChat(MainMenuUIChatWindow chat, GameObject window)
    {
        var client = Add("ChatClient", null).AddComponent<ChatClientUnity>();
        var example = client.gameObject.AddComponent<ChatExample>();
        Set(example, "_chatClient", client);
        Set(example, "_host", "127.0.0.1");
        Set(example, "_port", ChatServer.Port);
        Set(chat, "_chatClient", client);
        Set(chat, "_messages", Label(window.transform, "Messages", ""));
        Set(chat, "_input", Add("Input", window.transform, typeof(RectTransform), typeof(Image), typeof(InputField)).GetComponent<InputField>());
        MenuButton(window.transform, "Send", chat.Send);
    }
}
