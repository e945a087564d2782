/// <summary>
/// The game's Photon settings.
/// </summary>
public static class ServerSettimgs
{
    /// <summary>The game version that the players' clients connect with: Photon matches only clients of one version.</summary>
    public const string PHOTON_PLAYER_SERVER = "1.0";
}
