using UnityEngine;

/// <summary>
/// The pilot of a vehicle: its team, and whether it is this machine's player or a remote one. A plane instantiated
/// through Photon by a player (not an AI) is this machine's player when its view is ours; the local player is the
/// GameMode's GlobalPlayer.
/// </summary>
public class Player : MonoBehaviour
{
    public int _Team;

    private VehShip _vehicle;
    private bool _isGlobalPlayer;

    public VehShip Vehicle
    {
        get
        {
            if (_vehicle == null)
            {
                _vehicle = GetComponent<VehShip>();
            }
            return _vehicle;
        }
    }

    public bool IsNetPlayer { get; set; }

    public bool IsGlobalPlayer
    {
        get { return _isGlobalPlayer; }
        set
        {
            _isGlobalPlayer = value;
            Register();
        }
    }

    private void Awake()
    {
        var view = GetComponent<PhotonView>();
        if (view != null && view.owner != null && GetComponent<AritifitialInteligence>() == null)
        {
            IsNetPlayer = !view.isMine;
            IsGlobalPlayer = view.isMine;
            // Online, the owner's "team" player property (set on joining the room) is the plane's team.
            if (view.owner.CustomProperties["team"] is int team)
            {
                _Team = team;
            }
        }
    }

    private void Start()
    {
        Register();
    }

    private void Register()
    {
        if (_isGlobalPlayer && GameMode.instance != null)
        {
            GameMode.instance.GlobalPlayer = this;
        }
    }

    public int Plyer_GetTeam()
    {
        return _Team;
    }
}
