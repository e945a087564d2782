/// <summary>
/// Whether the build plays through the Photon server or in Photon's offline mode only.
/// </summary>
public enum GlobalMode
{
    ONLINE,
    OFFLINE
}
