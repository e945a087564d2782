/*
 * Each frame, flags a ship as disconnected when its player network component's dataUpdatedTime is
 * more than _waitingTime seconds behind level time, the ship is alive and it is a net player. The
 * HUD manager reads this flag, sprite and colour to change the target's marker.
 */
using UnityEngine;

public class DisconnectStatusMonitor : MonoBehaviour
{
    [SerializeField]private Sprite _disconnectSprite;
    [SerializeField]private Color _iconColor;

    /// <summary>
    /// The amount of time that will pass before player disconnection is presumed
    /// </summary>
    [SerializeField]private float _waitingTime = 1;

    private bBPhotonNetworkPlayer _playerNetwork;
    private VehShip _vehShip;

    public Sprite disconnectSprite => _disconnectSprite;
    public Color iconColor => _iconColor;

    public bool isDisconnected
    {
        get; private set;
    }

    void Awake()
    {
        _playerNetwork = SafeGetComponent.GetComponentSafe<bBPhotonNetworkPlayer>(gameObject);
        _vehShip = SafeGetComponent.GetComponentSafe<VehShip>(gameObject);
    }

    void Update()
    {
        // With no player network component, isDisconnected keeps its default of false.
        if(_playerNetwork != null)
        {
            // For example, with dataUpdatedTime 10 and _waitingTime 1, level time 11.5 gives 11 <
            // 11.5, so the flag is true.
            isDisconnected = _playerNetwork.dataUpdatedTime + _waitingTime < Time.timeSinceLevelLoad && !_vehShip.Vehicle_Death && _vehShip._isNetPlayer;
        }
    }
}
