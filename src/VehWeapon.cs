using System;
using System.Collections.Generic;
using System.Linq;
using ModernWarplanes.ObjectPool;
using UnityEngine;

/// <summary>
/// A gun or launcher of a plane, a turret or an ability: each shot sends one bullet from every fire point, taken from
/// the bullet pool when one is free. Shots are spaced by _reloadTimeMax; a limited weapon spends one ammo a shot, and a
/// weapon with _overheatPerShot jams at full heat until it has cooled down.
/// </summary>
[AddComponentMenu("Black Bird/Game/Weapon")]
public class VehWeapon : MonoBehaviour
{
    public WeapBullet _bullet;
    public Transform[] FirePoints;

    /// <summary>Min and max damage of a bullet.</summary>
    public float[] _bulletDamage = new float[2] { 10f, 12f };
    public float _reloadTimeMax = 0.1f;

    /// <summary>Zero means unlimited ammo.</summary>
    public int _ammoMax;
    public float _overheatPerShot;
    public float _overheatCooling = 0.5f;

    [NonSerialized] public VehShip Vehicle;
    [NonSerialized] public Transform VehicleTransform;
    [NonSerialized] public bool _openFire;

    /// <summary>Told the number of bullets of each shot.</summary>
    public Action<int> OnWeaponFired;

    private List<VehicelTargetibles> _targets;
    private List<Transform> _firePointsOverride;
    private float _reloadTime;
    private int _ammo;
    private string _weaponName;

    public float Overheat { get; private set; }
    public bool Overheated { get; private set; }

    public int Ammo
    {
        get { return _ammoMax > 0 ? _ammo : int.MaxValue; }
    }

    private void Awake()
    {
        _ammo = _ammoMax;
        var item = SafeGetComponent.GetComponentSafe<BB_Item>(gameObject);
        _weaponName = item != null ? item.GetItemName() : name;
    }

    private void Update()
    {
        if (_reloadTime > 0f)
        {
            _reloadTime -= Time.deltaTime;
        }
        if (Overheat > 0f)
        {
            Overheat = Mathf.Max(0f, Overheat - _overheatCooling * Time.deltaTime);
            if (Overheat <= 0f)
            {
                Overheated = false;
            }
        }
    }

    /// <summary>
    /// Sets the fire state; while it is on, a shot goes out whenever the weapon is ready. Guided bullets fly at the first
    /// locked target of the list (else its first target); fire points given here replace the weapon's own.
    /// </summary>
    public void Weapon_Fire(bool fire, List<VehicelTargetibles> targets, List<Transform> firePoints)
    {
        _openFire = fire;
        _targets = targets;
        _firePointsOverride = firePoints;
        if (fire && enabled && gameObject.activeInHierarchy && _reloadTime <= 0f && !Overheated && Ammo > 0)
        {
            Shoot();
        }
    }

    private void Shoot()
    {
        List<Transform> points = _firePointsOverride != null && _firePointsOverride.Count > 0
            ? _firePointsOverride
            : (FirePoints.Length > 0 ? FirePoints.ToList() : new List<Transform> { transform });
        VehicelTargetibles target = null;
        if (_targets != null)
        {
            target = _targets.FirstOrDefault(t => t != null && t.target != null && t.Locked)
                ?? _targets.FirstOrDefault(t => t != null && t.target != null);
        }

        foreach (var point in points)
        {
            var bullet = TakeBullet(point.position, point.rotation);
            if (Vehicle != null)
            {
                bullet.SetProjectileInfo(Vehicle, this, target, _bulletDamage[0], _bulletDamage[1], _weaponName);
            }
            else
            {
                bullet.SetProjectileInfo(VehicleTransform != null ? VehicleTransform : transform, this, target, _bulletDamage[0], _bulletDamage[1], _weaponName);
            }
        }

        _reloadTime = _reloadTimeMax;
        if (_ammoMax > 0)
        {
            _ammo--;
        }
        if (_overheatPerShot > 0f)
        {
            Overheat = Mathf.Min(1f, Overheat + _overheatPerShot);
            Overheated = Overheated || Overheat >= 1f;
        }
        OnWeaponFired?.Invoke(points.Count);
    }

    /// <summary>A pooled bullet of the prefab's id placed at the fire point, else a new one.</summary>
    private WeapBullet TakeBullet(Vector3 position, Quaternion rotation)
    {
        var bullet = string.IsNullOrEmpty(_bullet.id) ? null : ObjectsPoolsManager.instance.bullets.Get(_bullet.id);
        if (bullet == null)
        {
            return Instantiate(_bullet, position, rotation);
        }
        bullet.transform.SetParent(null);
        bullet.transform.position = position;
        bullet.transform.rotation = rotation;
        bullet.gameObject.SetActive(true);
        return bullet;
    }

    /// <summary>The ready share of the time between shots: 1 when the weapon can fire.</summary>
    public float GetReloadProcent()
    {
        return _reloadTimeMax <= 0f ? 1f : 1f - Mathf.Clamp01(_reloadTime / _reloadTimeMax);
    }

    public float GetFireRange()
    {
        return _bullet.Projectile_GetFireRange();
    }

    /// <summary>Full ammo, no heat, ready to fire.</summary>
    public void Refill()
    {
        _ammo = _ammoMax;
        _reloadTime = 0f;
        Overheat = 0f;
        Overheated = false;
    }

    public void Free()
    {
        Destroy(gameObject);
    }
}
