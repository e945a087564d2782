/// <summary>
/// Keys of a Photon player's custom properties, used by their names.
/// </summary>
public enum CustomProperties
{
    PLAYER_RANK
}
