// Stand-in for Photon PUN's PhotonNetwork, the client of the in-process server: for now the message queue switch and
// the local player's name.
public static class PhotonNetwork
{
    /// <summary>While false, incoming messages wait in the queue instead of reaching the game's objects.</summary>
    public static bool isMessageQueueRunning { get; set; } = true;

    /// <summary>The name that the other players in a room see for this player.</summary>
    public static string playerName { get; set; } = "";
}
