// Stand-in for Photon PUN's Room, RoomOptions and TypedLobby: the room the client is in, with its custom properties.
using System.Collections;
using System.Collections.Generic;

public class Room
{
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();

    internal Room(string name, RoomOptions options)
    {
        Name = name;
        MaxPlayers = options.MaxPlayers;
        IsOpen = options.IsOpen;
        IsVisible = options.IsVisible;
        Merge(CustomProperties, options.CustomRoomProperties);
    }

    public string Name { get; private set; }
    public byte MaxPlayers { get; set; }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }

    public int PlayerCount
    {
        get { return Players.Count; }
    }

    public Hashtable CustomProperties { get; } = new Hashtable();

    /// <summary>Merges the properties (a null value removes the key) and sends OnPhotonCustomRoomPropertiesChanged.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        Merge(CustomProperties, propertiesToSet);
        PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }

    internal static void Merge(Hashtable target, Hashtable changes)
    {
        if (changes == null)
        {
            return;
        }
        foreach (DictionaryEntry entry in changes)
        {
            if (entry.Value == null)
            {
                target.Remove(entry.Key);
            }
            else
            {
                target[entry.Key] = entry.Value;
            }
        }
    }
}

public class RoomOptions
{
    public bool IsVisible { get; set; } = true;
    public bool IsOpen { get; set; } = true;
    public byte MaxPlayers { get; set; }
    public Hashtable CustomRoomProperties { get; set; }
    public string[] CustomRoomPropertiesForLobby { get; set; } = new string[0];
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
