/*
 * Decoy trap on a vehicle that lures incoming bullets. Bullets register with it, and while it has
 * charges each registered bullet is retargeted to the trap at the cost of one charge. Initialize
 * copies settings from a prototype and creates a stopped particle effect; UseTrap plays the effect
 * and refills the charges. Stats such as ammo, charges and cooldown come from definition data
 * matching the trap id and level, and the player's trap reloads them after an upgrade finishes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using ModernWarplanes.Definitions;
using ModernWarplanes.Upgrades;
using DraviBex.SharedLogic;

public class HeatTrap : MonoBehaviour
{
    [Space]
    [SerializeField] private GameObject _sfxPrefab;
    [SerializeField] private AudioClip _sound;
    
    [Space]
    [SerializeField] private float _lifetime = 5f;
    [SerializeField] private float _maxDistance = 10f;
    public float maxDistance => _maxDistance;

    [Space]
    [SerializeField] private Vector3 _spawnOffset = new Vector3(0, 0, -2f);
    
    private ParticleSystem _sfx;
    
    private VehShip _vehicle;
    private string _trapId;
    private short _chargesCount;
    private Coroutine _disableCharges;
    public bool isActive { get; private set; }
    
    private List<WeapBullet> _targetBullets = new List<WeapBullet>();
    public System.Action<ItemClass, string> onParameteresChanged;

    public int maxAmmo { get; private set; } = 10;
    public short maxCharges { get; private set; } = 5;
    public float cooldown { get; private set; } = 5f;
    public float damageResist { get; private set; } = 0.5f;

    public void Initialize(HeatTrap prototypeTrap, string trapId, int trapLevel)
    {
        if (prototypeTrap == null)
            return;
        
        _trapId = trapId;
        _sfxPrefab = prototypeTrap._sfxPrefab;
        _sound = prototypeTrap._sound;
        _lifetime = prototypeTrap._lifetime;
        _maxDistance = prototypeTrap._maxDistance;
        _spawnOffset = prototypeTrap._spawnOffset;
        
        UpdateSettings(trapId, trapLevel);
        
        // Destroying the previous effect keeps repeated initialization from stacking particle
        // systems on the vehicle.
        if (_sfx != null)
            Destroy(_sfx.gameObject);
        
        _sfx = Instantiate(prototypeTrap._sfxPrefab, transform.position + _spawnOffset,
            transform.rotation, _vehicle.transform).GetComponent<ParticleSystem>();
        
        if (_sfx != null)
            _sfx.Stop();
    }
    
    public void UseTrap()
    {
        if (_sfx != null)
            _sfx.Play();
        
        // Each use refills to full, for example 5 charges, no matter how many were left.
        _chargesCount = maxCharges;
        isActive = true;

        if (_sound != null && _vehicle != null && _vehicle._isGlobalPlayer)
            BB_AudioSys.instance.Play(_sound, Camera.main.transform, .3f);
                
        // Only the global player's trap, or one without a vehicle, loses its charges after the
        // lifetime. Restarting the coroutine makes a second use restart that countdown, while
        // traps on other vehicles keep their charges until spent.
        if (_vehicle == null || _vehicle._isGlobalPlayer)
        {
            if (_disableCharges != null)
                StopCoroutine(_disableCharges);
            _disableCharges = StartCoroutine(DisableChargesByLifetime(_lifetime));   
        }
        
        // Spends charges right away on bullets that registered before the trap was used.
        UpdateBulletsTarget();
    }

    public void RegisterBullet(WeapBullet bullet)
    {
        _targetBullets.Add(bullet);
        // A bullet that registers while charges remain is retargeted immediately.
        UpdateBulletsTarget();
    }

    public void UnregisterBullet(WeapBullet bullet)
    {
        if (_targetBullets.Contains(bullet))
            _targetBullets.Remove(bullet);
    }

    public void UpdateBulletsTarget()
    {
        if (_chargesCount <= 0)
            return;
        
        // With fewer charges than bullets, the list is pruned and sorted farthest first, and the
        // loop reads from the end, so the nearest bullets get the charges. For example, with 2
        // charges and bullets at 3, 8 and 12 m, the order becomes 12, 8, 3, and the bullets at 3
        // and 8 m are retargeted.
        if (_chargesCount < _targetBullets.Count)
        {
            _targetBullets.RemoveAll(x => x == null);
            _targetBullets = _targetBullets
                .OrderBy(x => Vector3.Distance(transform.position, x.transform.position))
                .Reverse()
                .ToList();
        }
        
        for (int i = _targetBullets.Count - 1; i >= 0; i--)
        {
            if (_chargesCount <= 0)
                return;
            
            _targetBullets[i].RetargetToTrap(this);
            // Removing at index i while walking backward leaves the lower indices the loop still
            // needs unchanged.
            UnregisterBullet(_targetBullets[i]);
            _chargesCount --;
        }
    }
    
    private void Awake()
    {
        _vehicle = gameObject.GetComponentSafe<VehShip>();
    }

    private void OnEnable()
    {
        if (UpgradesController.instance != null)
            UpgradesController.instance.onUpgradeFinished += LoadSettings;
    }

    private void OnDisable()
    {
        if (UpgradesController.instance != null)
            UpgradesController.instance.onUpgradeFinished -= LoadSettings;
    }

    private void LoadSettings()
    {
        // Trap settings on non-player vehicles are not refreshed by upgrades.
        if (_vehicle != null && !_vehicle._isGlobalPlayer)
            return;

        if (string.IsNullOrEmpty(_trapId))
        {
            DevLog.LogError("Cant load settings, _trapId is null");
            return;
        }
        
        var trapItem = BB_LodoutData.instance.inventory.GetPlayerItem(_trapId);
        // A trap the player doesn't own loads its level 1 settings.
        int trapLevel = trapItem != null ? trapItem.level : 1;
            
        UpdateSettings(_trapId, trapLevel);
    }

    private void UpdateSettings(string trapId, int trapLevel)
    {
        if (DefinitionsContainer.instance?.data?.trapsData == null)
            return;
            
        var finalTrap = DefinitionsContainer.instance.data.trapsData
            .Find(x => x.id == trapId && x.level == trapLevel);
        
        if (finalTrap == null)
        {
            DevLog.LogError("Cant find relevant trap");
            return;
        }

        maxAmmo = finalTrap.ammo;
        // The charge count is narrowed to short to match _chargesCount.
        maxCharges = (short)finalTrap.charges;
        cooldown = finalTrap.cooldown;
        damageResist = finalTrap.damageResist;
        
        // Listeners learn that this ability's stats changed so they can refresh.
        onParameteresChanged?.Invoke(ItemClass.ABILITY, trapId);
    }
    
    private IEnumerator DisableChargesByLifetime(float delay)
    {
        yield return new WaitForSeconds(delay);
        _chargesCount = 0;
        isActive = false;
    }
}
