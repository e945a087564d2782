// Stand-in for Photon PUN's RoomInfo, Room, RoomOptions and TypedLobby: a room as the lobby lists it (its lobby
// properties), and the room the client is in, with its players and custom properties.
using System.Collections;
using System.Collections.Generic;

public class RoomInfo
{
    private int _playerCount;

    internal RoomInfo(string name, Hashtable properties)
    {
        Name = name;
        Room.Merge(CustomProperties, properties);
    }

    public string Name { get; private set; }
    public byte MaxPlayers { get; set; }
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }

    public virtual int PlayerCount
    {
        get { return _playerCount; }
        internal set { _playerCount = value; }
    }

    public Hashtable CustomProperties { get; } = new Hashtable();

    // PUN's older lower-case names, which the room browser reads.
    public string name => Name;
    public int playerCount => PlayerCount;
    public int maxPlayers => MaxPlayers;
    public bool visible => IsVisible;
}

public class Room : RoomInfo
{
    internal readonly List<PhotonPlayer> Players = new List<PhotonPlayer>();

    internal Room(string name, RoomOptions options) : base(name, options.CustomRoomProperties)
    {
        MaxPlayers = options.MaxPlayers;
        IsOpen = options.IsOpen;
        IsVisible = options.IsVisible;
    }

    public override int PlayerCount
    {
        get { return Players.Count; }
    }

    /// <summary>Merges the properties (a null value removes the key), sends OnPhotonCustomRoomPropertiesChanged and, online,
    /// the change to the others in the room.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        Merge(CustomProperties, propertiesToSet);
        if (PhotonNetwork.OnlineRoom)
        {
            PhotonNetwork.Send("roomprops", propertiesToSet);
        }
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

    /// <summary>How long (ms) a player whose connection drops stays in the room, inactive, before it leaves.</summary>
    public int PlayerTtl { get; set; }
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}
