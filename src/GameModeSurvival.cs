/*
 * Survival mode that spawns endless waves of enemies. Awake removes the component unless the round
 * is survival, and splits the enemy list into boats and others. Start finds the highest enemy
 * power, then launches a countdown and a coroutine that prunes destroyed targets every two
 * seconds. After the countdown, any frame with no remaining targets starts a new wave, whose size
 * and power grow with the wave number; the spawned enemies fill _targets again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameModeSurvival : GameModeBase
{
	public const int ENEMIES_MAXIMUM = 8;
	[SerializeField] private SurvDamageSettings _damageSettings;

	private StatisticTracker _statTracker;
	private GameMode _gameMode;
	private UiGameMode _gameModeUi;

	[Header("Enemy list")] 
	public List<SurvivalEnemies> Enemies;

	[Header("Targets")]
	public List<GameObject> _targets = new List<GameObject>();
	
	
	public int _preStartDelay = 2;
	public int _startDelay = 5;
	
	private int _wave;
	private int _gameTick;
	
	private bool _waveStarted;
	private int possiblePower;

	private int _maximumPower;

	private bool _gameIsStarted;
	
	private List<SurvivalEnemies> _boats = new List<SurvivalEnemies>();
	private List<SurvivalEnemies> _others = new List<SurvivalEnemies>();

	void Awake()
	{
		_statTracker = FindObjectOfType<StatisticTracker>();
		_gameModeUi = FindObjectOfType<UiGameMode>();
		
		_gameMode = gameObject.GetComponentSafe<GameMode>();

		// The return keeps the boat and other lists from being built for a component that is being
		// removed.
		if (_gameMode.DefaulMode != RoundType.BB_SURVIVAL)
		{
			DeleteMe();
			return;
		}

		foreach (var enemy in Enemies)
		{
			// An enemy counts as a boat when its prefab carries a BoatAritifitialInteligence
			// component; every other enemy goes into _others.
			if (enemy.EnemyGameObject.GetComponentSafe<BoatAritifitialInteligence>() != null)
			{
				_boats.Add(enemy);
				continue;
			}
			
			_others.Add(enemy);
		}
	}

	public override void OnPlayerLaunchMissile()
	{
		base.OnPlayerLaunchMissile();
		string dialogName = "MissileLaunch" + Random.Range(1, 2);
		
		// Only rolls of 0.85 and up continue, so about 15% of launches get a line, and none while
		// that dialogue is already queued.
		float rndCh = Random.Range(0, 1.0f);
		if (rndCh < 0.85f)
			return;
		
		if (UW_Dialogue.HaveInStack(dialogName))
			return;
		
		UW_Dialogue.Dialogue(dialogName, true);
	}

	public override void OnPlayerDestroyTarget()
	{
		base.OnPlayerDestroyTarget();
		string dialogName = "TargetDestroy" + Random.Range(1, 2);
		
		// Rolls below 0.6 return, so about 40% of destroyed targets trigger a line.
		float rndCh = Random.Range(0, 1.0f);
		if (rndCh < 0.6f)
			return;
		
		if (UW_Dialogue.HaveInStack(dialogName))
			return;
		
		UW_Dialogue.Dialogue(dialogName, true);
	}

	protected override void Start()
	{
		base.Start();

		int maxPow = 0;
		
		foreach (var enemy in Enemies)
		{
			if (enemy.EnemyPower > maxPow)
				maxPow = enemy.EnemyPower;
		}

		_maximumPower = maxPow;
		
		StartCoroutine(ManageTargetStack());
		StartCoroutine(StartGameRoute());
	}

	IEnumerator StartGameRoute()
	{
		yield return new WaitForSeconds(_preStartDelay);

		int time = 0;
		
		// The UI gets one tick per second; with the defaults, 2 seconds of delay and then ticks 1
		// to 5, so play starts about 7 seconds in.
		while (true)
		{
			yield return new WaitForSeconds(1);

			time++;
			OnGameStartTick(time, _startDelay);
			
			if (time >= _startDelay)
				break;
		}

		OnGameStarted();
	}

	void OnGameStartTick(int tick, int timeMax)
	{
		_gameModeUi.OnGameStartTick(tick, timeMax);
	}

	void OnGameStarted()
	{
		_gameIsStarted = true;
	}
	
	IEnumerator ManageTargetStack()
	{
		while (true)
		{
			yield return new WaitForSeconds(2);
			// Destroyed Unity objects compare equal to null, so this drops them and lets _targets
			// reach zero once every enemy is gone.
			_targets = _targets.Where(item => item != null).ToList();
		}
	}

	protected override void Update()
	{
		base.Update();
		
		if (!_gameIsStarted)
			return;
		
		// StartNewWave never yields before it ends, so it runs to completion inside StartCoroutine
		// and refills _targets in the same frame.
		if (_targets.Count == 0 && !_waveStarted)
		{
			StartCoroutine(StartNewWave());
		}
	}

	/// <summary>
	/// Walks the power down one step at a time from possiblePower until the boat or other pool has
	/// entries of exactly that power, then picks one at random. For example, asking for 3 when only
	/// two enemies of power 2 exist returns one of those two. The result is null if nothing of
	/// power 1 or more matches.
	/// </summary>
	SurvivalEnemies GetEnemyNearWavePower(int possiblePower, bool isBoat)
	{
		List<SurvivalEnemies> objsPower = new List<SurvivalEnemies>();

		List<SurvivalEnemies> cache = isBoat ? _boats : _others;
		
		SurvivalEnemies obj = null;
		
		while (obj == null && possiblePower > 0)
		{
			foreach (var ob in cache)
			{
				if (ob == null)
					continue;

				if (ob.EnemyPower == possiblePower)
				{
					objsPower.Add(ob);
				}
			}
		
			if (objsPower.Count > 0)
			{
				obj = objsPower[Random.Range(0, objsPower.Count)];
			}

			possiblePower--;
		}

		return obj;
	}

	void OnWaveStarted(int newWave)
	{
		_gameModeUi.OnWaveStarted(newWave);
	}
	
	IEnumerator StartNewWave()
	{
		if (_waveStarted)
			yield break;
		
		_waveStarted = true;
		_wave++;

		// The wave number caps the power at the strongest enemy available; for example, wave 6
		// with a maximum power of 4 asks for power 4.
		possiblePower = Mathf.Clamp(_wave, 0, _maximumPower);
		OnWaveStarted(_wave);
		
		// The wave number sets the spawn count, kept between 2 and 8: wave 1 spawns 2 enemies and
		// wave 12 spawns 8.
		int maxSpawn = Mathf.Clamp(_wave, 2, ENEMIES_MAXIMUM);

		// Half the wave number, at least one, sets the boat count. At wave 4, two of the four
		// spawns are boats.
		int maxBoat = Mathf.Clamp(Mathf.RoundToInt(_wave * 0.5f), 1, ENEMIES_MAXIMUM);

		List<SpawnPoint> _usedSpawnPoints = new List<SpawnPoint>();
		
		for (int i = 0; i < maxSpawn; i++)
		{
			// The first maxBoat slots are filled with boats, and the remaining slots with other
			// enemies.
			bool isBoat = i < maxBoat;

			var _rndShip = GetEnemyNearWavePower(possiblePower, isBoat);

			// When no boat fits the power, the slot falls back to the non-boat pool.
			if (isBoat && _rndShip == null)
			{
				_rndShip = GetEnemyNearWavePower(possiblePower, !isBoat);
			}
			
			GameObject responsedEnemy = Instantiate(_rndShip.EnemyGameObject.gameObject);

			float fireMultiplier = _damageSettings.Evaluate(_wave);

			var responsedEnemyAI = responsedEnemy.GetComponentSafe<AritifitialInteligence>();
			if (responsedEnemyAI != null)
			{
				responsedEnemyAI.SetFireMultiplier(fireMultiplier);
				
				SpawnPoint respawnPoint = null;

				// The comparison checks the exact type, so a subclass of either AI type matches
				// neither branch and gets no spawn point.
				if (responsedEnemyAI.GetType() == typeof(BoatAritifitialInteligence))
				{
					responsedEnemyAI._team = 1;
					// Water points already used in this wave are passed as exclusions, so boats in
					// one wave don't share a point; air points are not tracked.
					respawnPoint = SpawnPointSystem.Instance.GetRespawnPoint(SpawnPointType.WATER, _usedSpawnPoints.ToArray());
					_usedSpawnPoints.Add(respawnPoint);
				}

				else if (responsedEnemyAI.GetType() == typeof(AircraftAritifitialInteligence))
				{
					responsedEnemyAI.GetComponentSafe<AircraftAritifitialInteligence>().SetupVehicle();
					respawnPoint = SpawnPointSystem.Instance.GetRespawnPoint(SpawnPointType.AIR);
				}

				if (respawnPoint != null)
				{
					respawnPoint.AttachObject(responsedEnemyAI.transform);
				}
				else
				{
					// Throwing ends the coroutine, so the rest of this wave isn't spawned, this
					// enemy isn't added to _targets and _waveStarted stays set: no later wave starts.
					throw new System.NullReferenceException($"Spawn point is not founded for! {responsedEnemyAI.name}");
				}
            }
			
			_targets.Add(responsedEnemy.gameObject);
		}

		// Clearing the flag lets Update start the next wave once these targets are destroyed.
		_waveStarted = false;
	}

	public override void OnKIllObject()
	{
		base.OnKIllObject();
		if (_statTracker != null)
		{
			_statTracker.AddStatisticValue("Survival", 1);
		}
	}
}
