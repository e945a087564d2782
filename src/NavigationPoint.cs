/*
 * Marks a waypoint that the global player reaches by coming within DISTANCE_TO_REACH units. Each
 * frame Update measures the distance and sets CurrentStatus, whose setter calls OnStatusChanged
 * only on a change. Entering REACHED plays the optional audio, raises OnReachedEvent and destroys
 * the object, so reaching fires once.
 */
using UnityEngine;
using System;
using UnityDI;

[RequireComponent(typeof(Targetable))]
public class NavigationPoint : MonoBehaviour
{
    public const int DISTANCE_TO_REACH = 100;

    public AudioClip _reachAudio;
    public Action OnReachedEvent;

    private Targetable _targetible;
    private NavigationPointStatusType _currentStatus;
    private bool _enabled = true;
    
    public bool Enabled
    {
        get { return _enabled; }
        set { _enabled = value; }
    }

    private Player Player
    {
        get { return GameMode.instance.GlobalPlayer; }
    }

    public NavigationPointStatusType CurrentStatus
    {
        get { return _currentStatus; }
        set
        {
            // Only a real change passes, so staying inside or outside does not refire handlers
            // every frame.
            if ( _currentStatus != value )
            {
                _currentStatus = value;
                OnStatusChanged(_currentStatus);
            }
        }
    }

    private void Awake()
    {
        _targetible = SafeGetComponent.GetComponentSafe<Targetable>( gameObject );
    }

    void Update()
    {
        if ( Player == null )
        {
            return;
        }

        if ( !Enabled )
        {
           return;
        }

        float distanceToTarget = Vector3.Distance(Player.transform.position, transform.position);
        // Example: at 80 units away the status is REACHED; at 100.5 it is OUTSIDE.
        CurrentStatus = distanceToTarget <= DISTANCE_TO_REACH ? NavigationPointStatusType.REACHED : NavigationPointStatusType.OUTSIDE;
    }

    private void OnStatusChanged( NavigationPointStatusType status )
    {
        switch (status)
        {
            case NavigationPointStatusType.OUTSIDE:
                break;
            case NavigationPointStatusType.REACHED:
                ReachNavpoint();
                break;
        }
    }

    private void ReachNavpoint()
    {
        if ( _reachAudio != null )
        {
            BB_AudioSys.instance.Play( _reachAudio, Camera.main.transform, 1 );
        }

        if ( OnReachedEvent != null )
        {
            OnReachedEvent();
        }

        Destroy(gameObject);
    }
}
