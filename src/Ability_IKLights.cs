/*
 * Ability that makes its vehicle unhittable while it exists: starting it turns hit immunity on,
 * stopping it turns immunity off, and it counts as an attack ability.
 */
using DraviBex.SceneUtils;
using PlayerMissionLogic;
using UnityEngine;
using UnityEngine.SceneManagement;

[AddComponentMenu("Black Bird/Ability/IK")]
public class Ability_IKLights : BB_Ability_Base
{
	public override void AbilitySetProp ()
	{
		_abType = BB_Ability_Base.AB_ATTACK;
	}
	
	
	public override void AbilityStart()
	{
		if(_abVehicle == null)
			return;
		
		_abVehicle.Vehicle_SetCantHit(true);
	}
	
	public override void AbilityStop()
	{
		if(_abVehicle != null)
		{
			_abVehicle.Vehicle_SetCantHit(false);
		}
	}
	
	
}
