/*
 * Attack ability that, on start, fires the weapon spawned by the base class at the vehicle's
 * targets, and frees that weapon on stop.
 */
using DraviBex.UTils;
using UnityEngine;

[AddComponentMenu("Black Bird/Ability/SR")]
public class Ability_SmallRockets : BB_Ability_Base
{
	public override void AbilitySetProp()
	{
		_abType = BB_Ability_Base.AB_ATTACK;
	}

	public override void AbilityStart()
	{
		if (!_abVehicle)
			return;

		if (_abWpn != null)
			_abWpn.Weapon_Fire(true, _abVehicle.VehicleTargets, null);
	}
	
	public override void AbilityStop()
	{
		if (_abWpn != null)
		{
			_abWpn.Free();
		}
	}
}
