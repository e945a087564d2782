// Stand-in for Photon PUN's PhotonPlayer: a player of the room with its number and custom properties.
using System.Collections;

public class PhotonPlayer
{
    public PhotonPlayer(int id, bool isLocal)
    {
        ID = id;
        IsLocal = isLocal;
    }

    /// <summary>The player's number in the room (actor number); -1 outside a room.</summary>
    public int ID { get; internal set; }

    public bool IsLocal { get; private set; }

    public string NickName { get; set; } = "";

    [System.Obsolete("Please use NickName (updated case for naming).")]
    public string name
    {
        get { return NickName; }
        set { NickName = value; }
    }

    public Hashtable CustomProperties { get; } = new Hashtable();

    /// <summary>Merges the properties (a null value removes the key), sends OnPhotonPlayerPropertiesChanged and, online,
    /// the change to the others in the room.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        Room.Merge(CustomProperties, propertiesToSet);
        if (PhotonNetwork.OnlineRoom)
        {
            PhotonNetwork.Send("playerprops", ID, propertiesToSet);
        }
        PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
    }

    /// <summary>The player of the current room with the given ID, else null.</summary>
    public static PhotonPlayer Find(int ID)
    {
        foreach (PhotonPlayer player in PhotonNetwork.playerList)
        {
            if (player.ID == ID)
            {
                return player;
            }
        }
        return null;
    }

    public override string ToString()
    {
        return "#" + ID.ToString("00") + " '" + NickName + "'" + (IsLocal ? " (local)" : "");
    }
}
