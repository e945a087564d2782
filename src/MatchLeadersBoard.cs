using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the match leaders board (UIMatchLeaders) filled once a second: this client puts its plane's kills and deaths,
/// its level and ping into its player properties, and the board lists every player of the room by theirs.
/// </summary>
public class MatchLeadersBoard : MonoBehaviour
{
    public const string KillsKey = "kills";
    public const string DeathsKey = "deaths";
    public const string PingKey = "ping";

    public UIMatchLeaders _leaders;
    public float _refreshTime = 1f;

    private VehShip _vehicle;
    private int _deaths;

    void Start()
    {
        InvokeRepeating("Refresh", 0f, _refreshTime);
    }

    void Refresh()
    {
        var player = GameMode.instance != null ? GameMode.instance.GlobalPlayer : null;
        if (player != null && player.Vehicle != _vehicle)
        {
            _vehicle = player.Vehicle;
            _vehicle.OnDeath += vehicle => _deaths++;
        }
        if (_vehicle == null || PhotonNetwork.room == null)
        {
            return;
        }
        string rankKey = CustomProperties.PLAYER_RANK.ToString();
        PhotonNetwork.player.SetCustomProperties(new Hashtable
        {
            { KillsKey, _vehicle.KillsCount }, { DeathsKey, _deaths }, { rankKey, Utilities.GetPlayerLevel() },
            { PingKey, PhotonNetwork.GetPing() }
        });
        var players = PhotonNetwork.playerList;
        _leaders.ClearBoard();
        foreach (var p in players)
        {
            _leaders.AddPlayerToBoard(p.NickName, Property(p, KillsKey), Property(p, DeathsKey), Property(p, rankKey),
                Property(p, PingKey), false, false, p.IsLocal, players.Length, Property(p, "team"));
        }
        _leaders.SetPlayerCount(players.Length);
    }

    private static int Property(PhotonPlayer player, string key)
    {
        return player.CustomProperties[key] is int value ? value : 0;
    }
}
