/*
 * Anti-missile ability whose start logs the name of each entry in its vehicle's _vehicleTargetSec;
 * it does nothing without a vehicle, with an empty list, or on stop.
 */
using UnityEngine;

[AddComponentMenu("Black Bird/Ability/Shockwave")]
public class Ability_Shockwave : BB_Ability_Base
{
    public override void AbilitySetProp()
    {
        _abType = BB_Ability_Base.AB_ANTIMISSILE;
    }

    public override void AbilityStart()
    {
        if (!_abVehicle)
            return;
        
        if (_abVehicle._vehicleTargetSec.Length == 0)
            return;

        foreach (var tr in _abVehicle._vehicleTargetSec)
        {
            Debug.Log(tr.name);
        }
    }
    
    public override void AbilityStop()
    { }
}
