/*
 * A singleton chat box that sends the typed text to every player over a Photon RPC when Return is
 * pressed. Each receiver prefixes the sender and appends the line to a list capped at 15 entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class bBChatbox : Photon.MonoBehaviour
{
	public static bBChatbox instance;
	
	public List<string> messages = new List<string>();
	public string chatInput = "New player connected";
	
	private Vector2 scrollPos = Vector2.zero;
	private int chatHeight = 150;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
		if( Input.GetKeyDown(KeyCode.Return) ) 
			if( chatInput != string.Empty ) SendChat(PhotonTargets.All);
	}
	
	public static void AddMessage(string text)
	{
		instance.messages.Add(text);
		// Drops the oldest line once the sixteenth arrives, so the list holds at most 15.
		if (instance.messages.Count > 15)
		{
			instance.messages.RemoveAt(0);
		}
	}
	
	[PunRPC]
	private void SendChatMessage(string text, PhotonMessageInfo info)
	{
		AddMessage("[" + info.sender + "] " + text);
	}
	
	private void SendChat(PhotonTargets target)
	{
		photonView.RPC("SendChatMessage", target, chatInput);
		chatInput = string.Empty;
	}
	
	private void SendChat(PhotonPlayer target)
	{
		chatInput = "[PM] " + chatInput;
		photonView.RPC("SendChatMessage", target, chatInput);
		chatInput = string.Empty;
	}
} // END OF CLASS
