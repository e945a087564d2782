/*
 * Connects a chat client when the scene starts and logs its connection, channel and message events
 * at debug level.
 */
using System;
using log4net;
using DraviBex.ChatClient;
using UnityEngine;

public class ChatExample : MonoBehaviour
{
	[SerializeField] private ChatClientUnity _chatClient;
	[SerializeField] private string _host;
	[SerializeField] private int _port;
	
	private static ILog Log = LogManager.GetLogger(typeof(ChatExample));

	void Start()
	{
		// Connects with the device name as the user name, to the chat server that the scene names.
		_chatClient.Init(SystemInfo.deviceName, _host, _port);
		
		// The handlers are attached before Connect, so events raised by the connection reach them.
		_chatClient.OnConnected += () => Log.Debug("ChatClient: Connected");
		_chatClient.OnDisconnected += () => Log.Debug("ChatClient: Disconnected");
		_chatClient.OnJoinChannel += s => Log.DebugFormat("ChatClient: Joined channel {0}", s);
		_chatClient.OnLeaveChannel += s => Log.DebugFormat("ChatClient: Left channel {0}", s);
		_chatClient.OnReceiveMessage += (fromUser, message) => Log.DebugFormat("ChatClient: New message from {0}: {1}", fromUser, message);
		
		// Passes "main" and a Guid made fresh on each start.
		_chatClient.Connect("main", Guid.NewGuid());
	}

	void Update()
	{
		
	}
}
