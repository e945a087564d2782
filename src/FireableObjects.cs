/*
 * Tracks a unit's current health against a maximum and a health rate, firing events when either
 * changes. AddDamage scales incoming damage for the owning vehicle's no-hit state and heat trap,
 * subtracts it, and sends Damage and Death messages to the hit object. Regeneration and Repair add
 * health capped at the maximum and notify the vehicle. CalculateHealthProc must follow every
 * change so healthRate stays in step.
 */
using System;
using UnityEngine;

[AddComponentMenu("Black Bird/Game/Fireable Object")]
public class FireableObjects : MonoBehaviour
{
    public struct DamageOptions
    {
        public float dmg;
        public string weaponName;
    }

    public Action<float> onHealthRateChanged;
    public Action<float> onHpChanged;
	public System.Action onDeath;

    public VehShip Vehicle;

    /// <summary>
    /// Current health divided by the maximum; CalculateHealthProc is the only code that recomputes
    /// it.
    /// </summary>
    float _healthRate = 1f;
    float _health;

    public float _regenSpeed;
    /// <summary>
    /// Counts down in Regeneration; it starts at zero, so the first call may heal at once.
    /// </summary>
    float _regenDelay;
    public float _regenDelayMax = 1;

    bool _cantHit; //EMP

    public bool Invincible;

    [HideInInspector]
    public bool RewardWasSended;

    public float healthRate
    {
        get
        {
            return _healthRate;
        }
        set
        {
            _healthRate = value;
            onHealthRateChanged?.Invoke(_healthRate);
        }
    }

    [HideInInspector]
    public float health
    { 
        get
        {
            return _health;
        }
        set
        {
            _health = value;
            onHpChanged?.Invoke(_health);
        }
    }

    //-----------------------------------------------
    public float Health = 100;
    /// <summary>
    /// Fills current health to the maximum before any Start runs.
    /// </summary>
    void Awake()
    {

        SetMaxHealth();
    }
    //-----------------------------------------------
    [ContextMenu("TestHP")]
    public void AddTstDamage()
    {
        // Takes 100 without the dead or invincible checks and sends no Damage or Death message.
        health = health - 100;
        Vehicle?.OnRegen();
        CalculateHealthProc();
    }
    //-----------------------------------------------
    public void Regeneration()
    {
        // Counts down by Time.deltaTime, so it expects a call every frame. Example: with speed 5
        // and delay 1, the unit heals 5 roughly once per second while it is alive and below
        // maximum.
        if (_regenDelay <= 0)
        {
            if (_regenSpeed > 0 && health < Health && health > 0)
            {
                health = health + _regenSpeed;
                StableHealth();
                CalculateHealthProc();
                if(Vehicle != null)
                {
                    Vehicle.OnRegen();
                }
            }

            _regenDelay = _regenDelayMax;
        }
        else
        {
            _regenDelay -= Time.deltaTime;
        }
    }
    //-----------------------------------------------
    public void Repair(int hp)
    {
        // Unlike Regeneration, this also adds health at zero or below.
        health += hp;
        StableHealth();
        CalculateHealthProc();
        if (Vehicle != null)
        {
            Vehicle.OnRegen();
        }
    }
    //-----------------------------------------------
    void StableHealth()
    {
        // Caps only at the maximum; there is no lower bound.
        if (health > Health)
            health = Health;
    }
    //-----------------------------------------------
    public void SetHealth(float maxHP)
    {
        Health = maxHP;
        health = Health;
        CalculateHealthProc();
    }
    //-----------------------------------------------
    public void SetRegenSpeed(float speed)
    {
        _regenSpeed = speed;
    }
    //-----------------------------------------------
    public void SetMaxHealth()
    {
        health = Health;
        CalculateHealthProc();
    }
    //-----------------------------------------------
    public void AddDamage(DamageOptions opt)
    {
        AddDamage(null, opt);
    }
    //-----------------------------------------------
    public bool AddDamage(GameObject g, DamageOptions opt)
    {
        if (this.enabled == false) //If was OutOfRange.
            return false;

        // Example: 40 damage while the unit can't be hit becomes 20, and an active heat trap with
        // resist 0.25 cuts that to 15.
        float dmgResult = opt.dmg;
        if (Vehicle != null)
        {
            if (Vehicle._fireable != null)
            {
                // Damage is halved while the vehicle can't be hit.
                if (Vehicle._fireable.GetCantHit())
                {
                    dmgResult = dmgResult * 0.5f;
                }
            }

            if (Vehicle.heatTrap != null)
            {
                if (Vehicle.heatTrap.isActive)
                {
                    // Clamp01 keeps the factor in 0..1, so a resist above 1 blocks all damage and
                    // a negative one never increases it.
                    dmgResult = dmgResult * Mathf.Clamp01(1 - Vehicle.heatTrap.damageResist);
                }
            }
        }

        // Invincible units and already dead ones take nothing; a negative maximum also blocks
        // damage.
        if (!Invincible && health > 0)
        {
            if (Health < 0)
                return false;

            health = health - dmgResult;
            CalculateHealthProc();
            if (g == null)
                g = gameObject;
            // Messages go to g, which is either the passed object or this one, so AI scripts on
            // that object receive Damage and Death.
            g.SendMessage("Damage", SendMessageOptions.DontRequireReceiver); //Damage text.                    
            // Returns true only on the hit that takes health to zero or below.
            if (health <= 0)
            { 
                g.SendMessage("Death", opt.weaponName, SendMessageOptions.DontRequireReceiver); //Death anim.
				onDeath?.Invoke();
                return true;
            }
        }

        return false;
    }

    public void CalculateHealthProc()
    {
        // A current value above the maximum raises the maximum, so the rate never exceeds 1.
        // Example: 25 of 100 gives 0.25.
        if (Health < health)
            Health = health;

        healthRate = 1 / Health * health;
    }

    public float GetHealthProc(bool recalc = false)
    {
        if (recalc)
        {
            CalculateHealthProc();
        }
        return healthRate;
    }

    public float GetHealthMax()
    {
        return Health;
    }

    public void SetCantHit(bool state)
    {
        _cantHit = state;
    }


    public bool GetCantHit()
    {
        return _cantHit;
    }
}
