using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Enemy warship: patrols random points on the water along its NavMeshAgent and hands its targets, nearest
/// first, to the turrets on board, which aim and fire on their own. On death its turrets die with it.
/// </summary>
public class BoatAritifitialInteligence : AritifitialInteligence
{
    TurretAritifitialInteligence[] _turrets;

    void Awake()
    {
        _type = AritifitialInteligenceType.SHIP;
        _turrets = GetComponentsInChildren<TurretAritifitialInteligence>();
    }

    /// <summary>
    /// Patrol points stay at the ship's own height, on the water.
    /// </summary>
    protected override Vector3 GeneratePatrolPointAroundSceneSizes()
    {
        Vector3 point = base.GeneratePatrolPointAroundSceneSizes();
        point.y = transform.position.y;
        return point;
    }

    protected override void UpdateMovement()
    {
        base.UpdateMovement();
        AritifitialInteligenceAssigmentMove move = GetCurrentAssigment() as AritifitialInteligenceAssigmentMove;
        if (move != null && NavMesh != null && NavMesh.enabled)
        {
            NavMesh.SetDestination(move.GetDestiny());
        }
    }

    protected override void OnTargetsSearchComplete()
    {
        base.OnTargetsSearchComplete();
        List<VehicelTargetibles> targets = GetTargetList()
            .Where(t => t != null && t.target != null)
            .OrderBy(t => Vector3.Distance(t.target.transform.position, transform.position))
            .ToList();
        foreach (TurretAritifitialInteligence turret in _turrets)
        {
            if (turret != null)
            {
                turret.SetCurrentTargets(targets);
            }
        }
    }

    public override void SetFireMultiplier(float mult)
    {
        foreach (TurretAritifitialInteligence turret in _turrets)
        {
            float[] bulletDamage = turret._weapon._bulletDamage;
            for (int i = 0; i < bulletDamage.Length; i++)
            {
                bulletDamage[i] *= mult;
            }
        }
    }

    public override void SetHpMultiplier(float mult)
    {
        FireableObjects fg = SafeGetComponent.GetComponentSafe<FireableObjects>(gameObject);
        if (fg != null)
        {
            fg.SetHealth(fg.Health * mult);
        }
    }

    protected override void OnDeath()
    {
        base.OnDeath();
        foreach (TurretAritifitialInteligence turret in _turrets)
        {
            if (turret != null)
            {
                turret.Death();
            }
        }
    }
}
