/*
 * Shows a route of waypoints one at a time. Initialization hides every point and enables the
 * first, giving it OnReachedEvent as its callback. Each reach advances a counter and enables the
 * next point. After the last, it hides everything and invokes OnAllPathReachedEvent, guarded so it
 * fires only once. An empty list throws on Initialization because index 0 does not exist.
 */
using _3DArmory;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


[System.Serializable]
public class NavigationPointWay
{
    public List<NavigationPoint> _navigationPoints;

    public Action OnAllPathReachedEvent;

    private bool _completed = false;
    private int _reachedPoints = 0;

    public void Initialization()
    {
        HideAllWaypoints();
        StatePoint(0);
    }

    public void OnReachedEvent()
    {
        // The counter is not reset by Initialization, so a reused route continues counting from
        // where it stopped.
        _reachedPoints++;
        Debug.Log("OK " + _reachedPoints + " / " + _navigationPoints.Count);
        if (_reachedPoints >= _navigationPoints.Count)
        {
            if (_completed) { return; }
            HideAllWaypoints();

            if (OnAllPathReachedEvent != null)
            {
                OnAllPathReachedEvent.Invoke();
            }
            _completed = true;
        }
        else
        {
            StatePoint(_reachedPoints);
        }

    }

    public void HideAllWaypoints()
    {
        foreach (NavigationPoint point in _navigationPoints)
        {
            if (point != null)
            {
                point.Enabled = false;
            }
        }
    }

    private void StatePoint(int index = 0, bool state = true)
    {
        NavigationPoint point = _navigationPoints[index];
        if (point != null)
        {
            point.Enabled = state;
            // Each enabled point calls back into this route; that callback is the only thing that
            // advances it.
            point.OnReachedEvent = this.OnReachedEvent;
        }
    }
}
