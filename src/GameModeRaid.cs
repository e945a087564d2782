using System.Collections;
using System.Collections.Generic;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using HQRaid;
using UnityDI;
using UnityEngine;

/// <summary>
/// HQ raid: the player attacks the enemy HQ (the stab) of the raid's wave reached, from HQRaidData; past the listed
/// waves the last one comes again with its health and its defenders' health and damage scaled up. Each stage of the
/// wave sends its defenders to their spawn points once the stab's health falls to the stage's limit. The stab destroyed
/// records the next wave, whole (its reward waits in the menu), and ends the battle; a battle that ends first, or
/// outlasts the raid's time, keeps the stab's health for the next one.
/// </summary>
public class GameModeRaid : GameModeBase
{
    public FireableObjects Stab;

    /// <summary>
    /// The places of the defenders, by their spawn id.
    /// </summary>
    public List<SpawnPoint> SpawnPoints;

    [Dependency] private HQRaidModule _raidModule;

    private HQRaidData.RaidWave _wave;
    private int _stage;
    private float _hpMult;
    private float _damageMult;
    private bool _stabDestroyed;

    void Awake()
    {
        if (gameObject.GetComponentSafe<GameMode>().DefaulMode != RoundType.HQ_RAID)
        {
            DeleteMe();
            return;
        }
        ContainerHolder.Container.BuildUp(this);
    }

    protected override void Start()
    {
        base.Start();
        var data = HQRaidData.instance;
        int level = _raidModule.raidLevel;
        _wave = data.GetWaveData(level);
        _hpMult = data.GetHpMult(level);
        _damageMult = data.GetDamageMult(level);
        Stab.SetHealth(_wave.stabHp * _hpMult);
        if (_raidModule.raidStabHp.HasValue)
        {
            Stab.health = _raidModule.raidStabHp.Value;
            Stab.CalculateHealthProc();
        }
        Stab.onDeath += OnStabDestroyed;
        FindObjectOfType<UiGameMode>().OnWaveStarted(level + 1);
        StartCoroutine(RaidTime(data.raidTime));
    }

    protected override void Update()
    {
        base.Update();
        while (!_stabDestroyed && _stage < _wave.raidStage.Count && Stab.healthRate <= _wave.raidStage[_stage].hpLimit)
        {
            var stage = _wave.raidStage[_stage++];
            Spawn(stage.turrets);
            Spawn(stage.planes);
            Spawn(stage.ships);
        }
    }

    private void Spawn(List<HQRaidData.Enemy> enemies)
    {
        foreach (var enemy in enemies)
        {
            var ai = Instantiate(enemy.enemy.gameObject).GetComponentSafe<AritifitialInteligence>();
            var aircraft = ai as AircraftAritifitialInteligence;
            if (aircraft != null)
            {
                aircraft.SetupVehicle();
            }
            SpawnPoints[enemy.spawnId].AttachObject(ai.transform);
            ai.SetHpMultiplier(_hpMult);
            ai.SetFireMultiplier(_damageMult);
        }
    }

    private void OnStabDestroyed()
    {
        _stabDestroyed = true;
        SharedLogicCommand.HQRaidModule.OnStabDestroyed();
        // The raid goes on at the next wave, whose stab stands whole.
        var data = HQRaidData.instance;
        int next = _raidModule.raidLevel;
        SharedLogicCommand.HQRaidModule.SaveShortState(data.GetWaveData(next).stabHp * data.GetHpMult(next));
        FindObjectOfType<LeaveBattleBehaviour>().LeaveGame();
    }

    private IEnumerator RaidTime(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        FindObjectOfType<LeaveBattleBehaviour>().LeaveGame();
    }

    /// <summary>
    /// The battle is over (its level unloads): a stab still standing keeps its health for the next battle.
    /// </summary>
    void OnDestroy()
    {
        if (_wave != null && !_stabDestroyed)
        {
            SharedLogicCommand.HQRaidModule.SaveShortState(Stab.health);
        }
    }
}
