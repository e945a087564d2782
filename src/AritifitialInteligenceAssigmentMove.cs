/*
 * Move task: SetDestiny sets the destination, and each update measures the straight-line distance
 * to it, completing once within the owner's _movementTargetReachRadius. It has no OnTimeExpired
 * override, so time expiry leaves it running.
 */
using UnityEngine;

public class AritifitialInteligenceAssigmentMove : AritifitialInteligenceAssigment
{
    float _distanceToTarget = 0f;

    Vector3 _destiny = Vector3.zero;
    //---------------------------------------------------
    public AritifitialInteligenceAssigmentMove()
    {

    }

    public override void UpdateAssigment()
    {
        base.UpdateAssigment();
        _distanceToTarget = Vector3.Distance(_aritifitialInteligence.transform.position, _destiny);
        // Example: with radius 20, being 25 units away keeps it running, and 18 completes it.
        if (_distanceToTarget <= _aritifitialInteligence._movementTargetReachRadius && !IsCompleted)
        {
            IsCompleted = true;
            _aritifitialInteligence.OnAssigmentCompleted(this);
        }
    }
    public Vector3 GetDestiny()
    {
        return _destiny;
    }
    public float GetDistanceToTarget()
    {
        return _distanceToTarget;
    }

    public void SetDestiny(Vector3 dest)
    {
        _destiny = dest;
        UpdateAssigment();
    }
}
