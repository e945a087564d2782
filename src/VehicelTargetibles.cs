/*
 * Lock-on state for one target of a vehicle. Each Update advances lock progress until it reaches
 * 1; the first time it does, the vehicle's OnTargetLock fires and a highlight starts that then
 * fades. A smoothed copy of the progress is kept for display.
 */
using UnityEngine;
using System;


[Serializable]
public class VehicelTargetibles
{
	public VehShip Vehicle;
	public Targetable target;

    [SerializeField] private bool locked = false;
	public float _distanceDot;
	public float _distanceToTarget;

    private float _lockProcessRef;
    private float lockProcess = 0;
    private float LockProcessSmooth = 0;
    protected float LockSpeed = 0;

    private float _targetHLightning;

    public VehicelTargetibles(VehShip v, Targetable t, float lockSpeed = 0.1f)
	{
		Vehicle = v;
		target = t;

		LockSpeed = lockSpeed;
	}

	public bool Locked
    {
        get { return locked; }
        set { locked = value; }
    }
    protected float LockProcess
    {
        get { return lockProcess; }
        set
        {
            lockProcess = Mathf.Clamp(value, 0, 1);

            // Checking Locked makes the lock event fire only on the first crossing, even if
            // progress is set again later.
            if (lockProcess >= 1 && !Locked)
            {
                Locked = true;
                if (Vehicle != null)
                {
                    Vehicle.OnTargetLock();
                }
                _targetHLightning = 1;
            }
        }
    }
	public void Update()
	{
        


        // The smoothing time is 10 times LockSpeed, which is 1 second at the default 0.1.
        LockProcessSmooth = Mathf.SmoothDamp(LockProcessSmooth, LockProcess, ref _lockProcessRef, 10 * LockSpeed);

        if (!Locked)
        {
            // Progress grows by LockSpeed times 100 per second; at the default 0.1 that is 10 per
            // second, so a lock completes in about 0.1 s.
            LockProcess += LockSpeed * 100 * Time.deltaTime;
        }
        else
        {
            if(_targetHLightning > 0)
            _targetHLightning -= Time.deltaTime * 5;
        }
		
	}

    public float GetLockProcentSmoothed()
    {
        return LockProcessSmooth;
    }

    public float GetLockProcent()
    {
        return LockProcess;
    }

    public bool GetLockedStatus()
    {
        return Locked;
    }

    public float GetTargetHighlight()
    {
        return _targetHLightning;
    }
}
