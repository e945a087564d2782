/*
 * Anti-aircraft turret that yaws its body toward the target's horizontal position while the gun
 * alone pitches. Each frame it fires, picks a primary target and projects the target onto the
 * horizontal plane through the turret to get the yaw. It turns the body toward that yaw, then
 * turns the gun's local rotation toward the target's elevation. Both turns are rate-limited by
 * turretRotationSpeed in degrees per second.
 */
using UnityEngine;

/// <summary>
/// Стаб-турель зенитки (меняет наклон только боковой стороны)
/// </summary>
public class StabTurretArtifitialIntelligence : TurretAritifitialInteligence
{
    protected override void SetupWeapon()
    {
        GameObject weapon = GameObject.Instantiate(_weapon.gameObject, transform.position, transform.rotation);
        if (weapon == null) { Debug.LogError("Not instantiated");  return; }
        // The weapon is spawned at the turret's pose and parented to the gun so it follows the
        // gun's pitch.
        weapon.transform.parent = _turretGun;
        this.InitializeWeapon(SafeGetComponent.GetComponentSafe<VehWeapon>(weapon));
    }

    protected override void Update()
    {
        // Firing is updated before the null checks, so it runs even on frames without a target.
        UpdateFire();

        _target = GetPrimaryTarget();
        if (_target == null) { return; }

        if (_target.target == null) { return; }

        // Vertical offset of the target; subtracting it puts the point at turret height. Example:
        // turret at y=0, target (10,5,0) gives height 5 and (10,0,0).
        float targetHeight = Vector3.Dot(Vector3.up, _target.target.transform.position - transform.position);
        Vector3 targetOnPlane = _target.target.transform.position - (Vector3.up * targetHeight);

        qTurret = Quaternion.LookRotation(targetOnPlane - transform.position, Vector3.up);

        // The -90 pitch is fixed; only yaw follows the target.
        Quaternion qTur = Quaternion.Euler(-90f, qTurret.eulerAngles.y, 0);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, qTur, turretRotationSpeed * Time.deltaTime);

        if (_turretGun != null)
        {
            Vector3 targetGun = _target.target.transform.position - _turretGun.position;
            qGun = Quaternion.LookRotation(targetGun);

            _turretGun.localRotation = Quaternion.RotateTowards(_turretGun.localRotation, Quaternion.Euler(0f, -90f, -qGun.eulerAngles.x - 90f), turretRotationSpeed * Time.deltaTime);
            // On-target means the body is within 10 degrees of the wanted yaw; it is only
            // refreshed when a gun exists.
            _turretOnTarget = Quaternion.Angle(transform.rotation, qTur) <= 10f;
        }
    }
}
