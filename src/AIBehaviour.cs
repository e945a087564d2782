/*
 * Base class for computer-controlled units, plus the task objects they queue. Each frame, Update
 * runs the front task of _assigmentsList, adding a patrol or attack task when the list is empty,
 * then calls the movement, control and weapon hooks that subclasses fill in. Two coroutines
 * started in Start run alongside it. One does the obstacle check every two seconds. The other
 * rebuilds the enemy list from GameMode.instance.Targets every three seconds and picks the nearest
 * as CurrentTarget. Tasks keep a reference to their owner, time themselves from Initialize and
 * mark themselves completed; completed tasks are dropped on the next pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

/// <summary>
/// Subclasses must implement the two multiplier setters and may override the empty hooks. Start and
/// Update are virtual, so an override has to call base to keep the coroutines and task processing
/// running.
/// </summary>
public abstract class AritifitialInteligence : MonoBehaviour
{
    public string NAME;
	/// <summary>
	/// Raised from OnDeath just before the object is handed to Destroy.
	/// </summary>
	public System.Action onDeath;
	/// <summary>
	/// Compared with a Player's team in IsEnemy; it plays no part when the target carries another
	/// AI or a turret AI.
	/// </summary>
	public int _team;
    #region Presets:
    //---------------------------------------------------------------------------------------
    [Header("Preset")]
    public AritifitialInteligencePreset _preset = AritifitialInteligencePreset.HARD;
    /// <summary>
    /// Seconds between obstacle checks in UpdateByTime.
    /// </summary>
    const float UPDATE_TIME = 2f;
    /// <summary>
    /// Seconds UpdateSearchTargets waits after starting a search before choosing the nearest
    /// target; targets the search adds after that point are only considered on the next round.
    /// </summary>
    const float SEARCH_TARGETS_TIME = 3f;
    /// <summary>
    /// Found once in SetupScene; while it is null, patrol points fall back to the origin with no
    /// height offset.
    /// </summary>
    SceneBehaviour _scene;
    //---------------------------------------------------------------------------------------
    #endregion
    #region AI Type:
    //---------------------------------------------------------------------------------------
    [Header("Type of AI")]
    public AritifitialInteligenceType _type = AritifitialInteligenceType.AIRCRAFT;
    //---------------------------------------------------------------------------------------
    #endregion
    #region AI Behaviour:
    //---------------------------------------------------------------------------------------
    [Header("Behaviour")]
    public AritifitialInteligenceBehaviour _behaviour = AritifitialInteligenceBehaviour.PATROL_AND_ATTACK;
    //---------------------------------------------------------------------------------------
    #endregion
    #region AI Movement Behaviour:
    //---------------------------------------------------------------------------------------
    [Header("Movement type")]
    public AritifitialInteligenceMovementType _movementType = AritifitialInteligenceMovementType.NAVMESH;
    //---------------------------------------------------------------------------------------
    #endregion
    #region Search for targets
    //---------------------------------------------------------------------------------------
    [Header("Search Targets mode")]
    public AritifitialInteligenceSearchTargetsMode _searchTargetsMode = AritifitialInteligenceSearchTargetsMode.FULL_SEARCH;
    [Header("Obstacle Avoidance")]
    public AritifitialInteligenceObstacleAvoidanceType _obstacleAvoidance = AritifitialInteligenceObstacleAvoidanceType.SHOOTRAYS;
    //---------------------------------------------------------------------------------------
    #endregion
    #region AI Assigments
    //---------------------------------------------------------------------------------------
    [Header("AI assigments")]
    public List<AritifitialInteligenceAssigment> _assigmentsList = new List<AritifitialInteligenceAssigment>();//Assigments list
    /// <summary>
    /// Holds the front entry of _assigmentsList after each ProcessCurrentAssigments pass; written
    /// through CurrentAssigment.
    /// </summary>
    public AritifitialInteligenceAssigment _currentAssigment = null;
    //---------------------------------------------------------------------------------------
    #endregion
    #region AI targets
    //---------------------------------------------------------------------------------------
    [Header("AI Targets")]
    public List<VehicelTargetibles> _targetiblesList = new List<VehicelTargetibles>();
    /// <summary>
    /// Filled by AddInIgroneTargetList; SearchTargets skips every target found in it.
    /// </summary>
    public List<Targetable> _ignoreTargetable = new List<Targetable>();
    public VehicelTargetibles _currentTargetible = null; //current target
    //---------------------------------------------------------------------------------------
    #endregion
    [Header("Detect if AI will be do something to long")]
    public bool _detectLongTimeAssigments = true;
    [Header("AI can control vehicle")]
    public bool _controlMovement = true;
    [Header("AI can control weapons")]
    public bool _controlWeapon = true;
    #region Movement
    //---------------------------------------------------------------------------------------
    [Header("1f - Patroll all scene size, 0.5f - 50% of scene, etc")]
    public float _movementPatrolSceneSizeScale = 1f;
    /// <summary>
    /// Distance at which AritifitialInteligenceAssigmentMove counts its destination as reached.
    /// </summary>
    public float _movementTargetReachRadius = 20f;
    public float _attackTargetReachRadius = 40f;
    NavMeshAgent _navMesh;
    #region ObstacleAvoidance
    /// <summary>
    /// Written only by the SHOOTRAYS check every UPDATE_TIME seconds and read through
    /// ForwardPathIsFree, so it can lag up to two seconds behind the unit's heading; it starts as
    /// true.
    /// </summary>
    bool _obstacleAvoidanceForwardPathIsFree = true;
    /// <summary>
    /// Fetches the agent on first read and caches it; SetupMovement fills it eagerly for NAVMESH
    /// units, and Death disables it.
    /// </summary>
    protected NavMeshAgent NavMesh
    {
        get
        {
            if (_navMesh == null)
            {
                _navMesh = SafeGetComponent.GetComponentSafe<NavMeshAgent>(gameObject);
            }
            return _navMesh;
        }

        private set
        {
            _navMesh = value;
        }
    }

    /// <summary>
    /// The setter calls OnChangeCurrentAssigment only when a different task is assigned, so setting
    /// the same front task every frame triggers nothing.
    /// </summary>
    private AritifitialInteligenceAssigment CurrentAssigment
    {
        get
        {
            return _currentAssigment;
        }

        set
        {
            if (_currentAssigment != value)
            {
                _currentAssigment = value;
                OnChangeCurrentAssigment(_currentAssigment);
            }
        }
    }

    /// <summary>
    /// Assigning a different value, including null, calls the virtual OnChangeCurrentTarget;
    /// assigning the same one does not.
    /// </summary>
    public VehicelTargetibles CurrentTarget
    {
        get
        {
            return _currentTargetible;
        }

        set
        {
            if(_currentTargetible != value)
            {
                _currentTargetible = value;
                OnChangeCurrentTarget(_currentTargetible);
            }
        }
    }

    public bool IsDead
    {
        get
        {
            return _isDead;
        }
    }

    #endregion
    //---------------------------------------------------------------------------------------
    #endregion

    #region Death
    //---------------------------------------------------------------------------------------
    [Header("Death information")]
    public int _destroyObjectAfterDeathDelay = 0;
    public GameObject _deathEffect = null;
    protected bool _isDead = false;
    //---------------------------------------------------------------------------------------
    #endregion

    #region Death Reward
    //----------------------------------------------------------------------
    [Header("Reward (NEED LINK IT!)")]
    public KillReward _rewardFromKill;
    //----------------------------------------------------------------------
    #endregion
    // Use this for initialization
    protected virtual void Start()
    {
        // Unity runs Start before the first Update, so _scene is already looked up when Update
        // first generates a patrol point.
        SetupMovement();
        SetupScene();
        StartCoroutine(UpdateByTime());//Coroutine to reduce UpdateByTime() call frequency & improve performance
        StartCoroutine(UpdateSearchTargets());
    }

    private void SetupMovement()
    {
        if (_movementType == AritifitialInteligenceMovementType.NAVMESH)
        {
            NavMesh = SafeGetComponent.GetComponentSafe<NavMeshAgent>(gameObject);
            if (NavMesh == null)
            {
                Debug.LogError("Required NAVMESH AGENT for : " + name);
            }
        }
    }

    private void SetupScene()
    {
        _scene = FindObjectOfType<SceneBehaviour>();
    }

    /// <summary>
    /// Update this instance.
    /// This is a coroutine function to reduce UpdateByTime() call frequency.
    /// </summary>
    protected IEnumerator UpdateByTime()
    {
        while (true) //Started from Start(), update every UPDATE_TIME.
        {
            UpdateObstacleAvoidance();

            yield return new WaitForSeconds(UPDATE_TIME); //UPDATE_TIME sec.
        }
    }

    //Update is called once per frame
    protected virtual void Update()
    {
		// The task step runs every frame regardless of the two flags; the flags only gate the
		// movement, control and weapon hooks.
		UpdateBehaviour();
        if (_controlMovement)
        {
            UpdateMovement();
            UpdateControl();
        }
        if (_controlWeapon)
        {
            UpdateWeapons();
        }
    }

    protected virtual void UpdateBehaviour()
    {
        // The empty check runs before completed tasks are pruned, so a task that finishes is
        // replaced one frame later, not in the same frame.
        if (_assigmentsList.Count <= 0)
        {
            GenerateAssigment();
        }
        ProcessCurrentAssigments();
    }
    public virtual void OnAssigmentCompleted(AritifitialInteligenceAssigment assigment)
    {

    }
	/// <summary>
	/// Tasks are kept in priority order and only the front one gets UpdateAssigment. Tasks further
	/// back are not checked until they reach the front, though their expiry clock, started at
	/// Initialize, keeps running.
	/// </summary>
	private void ProcessCurrentAssigments()
    {
        //Remove any completed targets from our list.
        _assigmentsList.RemoveAll(x => x == null || x.GetCompleted());

        //Get the top priority assigment.
        if (_assigmentsList.Count > 0)
        {
            CurrentAssigment = _assigmentsList.First();
        }
        else
        {
            CurrentAssigment = null;
        }

        //Update the top priority assigment.
        if (CurrentAssigment != null)
        { 
            CurrentAssigment.UpdateAssigment();
        }

    }
    private void GenerateAssigment()
    {
        // In ATTACK mode with no CurrentTarget, SetTarget(null) marks the new task completed at
        // once. It is then pruned on this pass, and a new one is made each frame until a target
        // appears. A behaviour value without a case here adds nothing.
        switch (_behaviour)
        {
            case AritifitialInteligenceBehaviour.PATROL_AND_ATTACK:
                Order_MoveToRandomRange();
                break;
            case AritifitialInteligenceBehaviour.ATTACK:
                Order_AttackTarget(CurrentTarget, true);
                break;
        }
    }

    /// <summary>
    /// Matches on the wrapped Targetable, not on the VehicelTargetibles wrapper, because
    /// SearchTargets builds new wrappers every round.
    /// </summary>
    public bool HaveAssigmentsWithThisTarget(VehicelTargetibles target)
    {
        if(target == null)
        {
            return false;
        }
        foreach (AritifitialInteligenceAssigment assigment in _assigmentsList)
        {
            // This is an exact type comparison, so subclasses of the attack task are not matched.
            if(assigment.GetType() != typeof(AritifitialInteligenceAssigmentAttackTarget))
            {
                continue;
            }
            AritifitialInteligenceAssigmentAttackTarget convertedAssigment = (AritifitialInteligenceAssigmentAttackTarget)assigment;
            VehicelTargetibles assigmentTarget = convertedAssigment.GetTarget();
            if(assigmentTarget != null && assigmentTarget.target != null && assigmentTarget.target == target.target)
            {
                return true;
            }
        }
        return false;
    }

    protected virtual AritifitialInteligenceAssigment GetCurrentAssigment()
    {
        return CurrentAssigment;
    }
    private void OnChangeCurrentAssigment(AritifitialInteligenceAssigment newAssigment)
    {
        if(newAssigment == null)
        {
            return;
        }
    }

    protected virtual void UpdateMovement()
    {
    }
    /// <summary>
    /// Example: with sizes (1000, 200, 1000) and scale 0.5, x and z fall in -250..250 and y in
    /// -50..50. An aircraft then adds SceneHeightError, 120 by default, lifting y to 70..170; other
    /// types get no offset.
    /// </summary>
    protected virtual Vector3 GeneratePatrolPointAroundSceneSizes()
    {
        Vector3 sceneSizes = Vector3.zero;
        if(_scene != null)
        {
            sceneSizes = _scene.GetSceneSizes();
        }

        float x = (UnityEngine.Random.Range( - sceneSizes.x / 2, sceneSizes.x / 2)) * _movementPatrolSceneSizeScale;
        float y = (UnityEngine.Random.Range(- sceneSizes.y / 2, sceneSizes.y / 2)) * _movementPatrolSceneSizeScale;
        float z = (UnityEngine.Random.Range(- sceneSizes.z / 2, sceneSizes.z / 2)) * _movementPatrolSceneSizeScale;
        float heightError = 0f;
        if(_type == AritifitialInteligenceType.AIRCRAFT && _scene != null)
        {
            heightError = _scene.SceneHeightError;
        }

        return new Vector3(x, y + heightError, z);
    }

    #region ObstacleAvoidance
    //-----------------------------------------------------------------------------------------
    protected void UpdateObstacleAvoidance()
    {
        switch (_obstacleAvoidance)
        {
            case AritifitialInteligenceObstacleAvoidanceType.SHOOTRAYS:
                UpdateShootraysObstacleAvoidance();
                break;
        }
    }
    private void UpdateShootraysObstacleAvoidance()
    {
        // Vector3.forward is local here; AvoidanceCheckDirection turns it into the unit's facing
        // before casting.
        _obstacleAvoidanceForwardPathIsFree = !AvoidanceCheckDirection(Vector3.forward);
    }
    //Shootray for some direction
    protected bool AvoidanceCheckDirection(Vector3 direction, float distance = 300f)
    {
        RaycastHit hit;// Determines position of the collision of the Shootray by direction.
        Vector3 worldHitRayDirection = transform.TransformDirection(direction);// Set the direction of vision of the unit.

        // No layer mask is passed, so any collider on Unity's default raycast layers within
        // distance, 300 units by default, counts as blocking.
        if (Physics.Raycast(transform.position, worldHitRayDirection, out hit, distance))
        {
            if (hit.collider != null)
            {
               return true;
            }
        }
        return false;
    }

    protected bool ForwardPathIsFree()
    {
        return _obstacleAvoidanceForwardPathIsFree;
    }
    #endregion

    //---------------------------------------
    protected virtual void UpdateControl()
    {

    }

    public AritifitialInteligencePreset GetPreset()
    {
        return _preset;
    }
    /// <summary>
    /// Each round starts SearchTargets as a separate coroutine without waiting for it to finish.
    /// After SEARCH_TARGETS_TIME it runs the hook, then chooses from whatever _targetiblesList
    /// holds at that moment.
    /// </summary>
    protected IEnumerator UpdateSearchTargets()
    {
        while (true)
        {
            StartCoroutine(SearchTargets());

            yield return new WaitForSeconds(SEARCH_TARGETS_TIME);

            OnTargetsSearchComplete();

            ProcessCurrentTarget();
        }
    }

    public void AddInIgroneTargetList(Targetable target)
    {
        _ignoreTargetable.Add(target);
    }

    protected bool IsIgnoreTarget(Targetable target)
    {
        foreach (Targetable ignoreTarget in _ignoreTargetable)
        {
            if (ignoreTarget == target)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only FULL_SEARCH is handled. The list is emptied and refilled from GameMode's targets,
    /// skipping nulls, this object itself and ignored targets, and OnTargetFounded decides which
    /// ones are added.
    /// </summary>
    protected IEnumerator SearchTargets()
    {
        switch (_searchTargetsMode)
        {
            case AritifitialInteligenceSearchTargetsMode.FULL_SEARCH:
                GameMode gameMode = GameMode.instance;
                if(gameMode == null)
                {
                    throw new System.NullReferenceException("Cant search targets, because game mode is null!");
                }
                _targetiblesList.Clear();
                // Copying lets the loop run across frame yields even if GameMode's list changes in
                // the meantime.
                List<Targetable> targets = new List<Targetable>(GameMode.instance.Targets);
                foreach (Targetable t in targets)
                {
                    if (t == null)
                    {
                        continue;
                    }
                    if (t.gameObject == this.gameObject) //This is our tank! 
                    {
                        continue;
                    }
                    if(IsIgnoreTarget(t))
                    {
                        continue;
                    }
                    if (!OnTargetFounded(t))
                    {
                        continue;
                    }
                    // The wait comes only after a target is accepted, so rejected ones cost no
                    // frame; a round with five enemies spreads over five frames.
                    yield return new WaitForEndOfFrame();
                }
                break;
        }
    }

    void ProcessCurrentTarget()
    {
        if (_targetiblesList.Count > 0)
        {
            CurrentTarget = GetTargetByNear();
        }
        else
        {
            CurrentTarget = null;
        }
    }

    protected virtual void OnChangeCurrentTarget(VehicelTargetibles target)
    {
    }
    /// <summary>
    /// Dead or control-disabled vehicles are rejected first; a target without a vehicle goes
    /// straight to the enemy test. Returning true is what makes SearchTargets wait a frame.
    /// </summary>
    protected virtual bool OnTargetFounded(Targetable target)
    {
        VehShip vehicle = target.vehicle;
        if (vehicle != null)
        {
            if(vehicle.Vehicle_GetDeathStatus() || !vehicle._enableControl)
            {
                return false;
            }
        }

        if (IsEnemy(target))
        {
            // Each accepted target is wrapped with this unit's own VehShip and 1f, as a new
            // wrapper every round.
            AddTarget(new VehicelTargetibles(SafeGetComponent.GetComponentSafe<VehShip>(gameObject), target, 1f));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Checks in order. A Player is an enemy when its team differs from _team. A target carrying
    /// another AI or a turret AI is never an enemy, whatever its team. Anything else counts as an
    /// enemy.
    /// </summary>
    protected virtual bool IsEnemy(Targetable target)
    {
        Player playerScript = SafeGetComponent.GetComponentSafe<Player>(target);
        if(playerScript != null)
        {
            return !(playerScript.Plyer_GetTeam() == _team);
        }
        AritifitialInteligence aiScript = SafeGetComponent.GetComponentSafe<AritifitialInteligence>(target.gameObject);
        if(aiScript != null)
        {
            return false;
        }

        TurretAritifitialInteligence turret = SafeGetComponent.GetComponentSafe<TurretAritifitialInteligence>(target.gameObject);
        if(turret != null)
        {
            return false;
        }
        return true;
    }
    protected virtual void OnTargetsSearchComplete()
    {

    }

    protected void AddTarget(VehicelTargetibles target)
    {
        _targetiblesList.Add(target);
    }
    protected List<VehicelTargetibles> GetTargetList()
    {
        return _targetiblesList;
    }

    protected virtual void UpdateWeapons()
    {

    }

    public void ClearAssigmentsList()
    {
        _assigmentsList.Clear();
    }

    /// <summary>
    /// Linear scan for the smallest distance. Because of &lt;=, equal distances go to the later
    /// entry, and a list holding only null entries returns null.
    /// </summary>
    public VehicelTargetibles GetTargetByNear()
    {
        VehicelTargetibles result = null;
        float minDist = float.MaxValue;
        foreach (VehicelTargetibles target in GetTargetList())
        {
            if (target == null || target.target == null)
            {
                continue;
            }
            else
            {
                //Find the target nearest.
                float dist = Vector3.Distance(target.target.transform.position, transform.position);
                if (dist <= minDist)
                {
                    //This tank is closer, so lets target it.
                    minDist = dist;
                    result = target;
                }
            }
        }

        return result;
    }
    /// <summary>
    /// With force, the queue is cleared first, so the duplicate check only finds earlier tasks when
    /// force is false. Without force, the task joins the back of the queue and waits its turn.
    /// </summary>
    protected void Order_AttackTarget(VehicelTargetibles target, bool force = false)
    {
        if (force)
        {
            ClearAssigmentsList();
        }
        if(HaveAssigmentsWithThisTarget(target))
        {
            return;
        }

        AritifitialInteligenceAssigmentAttackTarget assigment = new AritifitialInteligenceAssigmentAttackTarget();
        // The owner must be set before SetTarget, which runs UpdateAssigment and reads it.
        // Initialize comes after, so that first update sees a zero timestamp and skips the expiry
        // check.
        assigment._aritifitialInteligence = this;
        assigment.SetTarget(target);
        assigment.Initialize();
        _assigmentsList.Add(assigment);
        if (force)
        {
            // Processing at once makes the new task current in this frame instead of on the next
            // Update.
            ProcessCurrentAssigments();
        }
    }

    /// <summary>
    /// Does nothing while an avoid task is anywhere in the list; otherwise it replaces every task
    /// with one that completes about three seconds later.
    /// </summary>
    protected void Order_Avoid()
    {
        //Have the same order ? Return from function
        foreach (AritifitialInteligenceAssigment assigment in _assigmentsList)
        {
            if (assigment.GetType() == typeof(AritifitialInteligenceAssigmentAvoid))
            {
                return;
            }
        }
        ClearAssigmentsList();
        AritifitialInteligenceAssigmentAvoid customAssigment = new AritifitialInteligenceAssigmentAvoid();
        // Start only records Time.time and needs no owner, so calling it before the owner is
        // assigned works.
        customAssigment.Start();
        customAssigment._aritifitialInteligence = this;
        customAssigment.Initialize();
        _assigmentsList.Add(customAssigment);
        ProcessCurrentAssigments();
    }

    protected void Order_MoveToPoint(Vector3 point, bool force = false)
    {
        if (force)
        {
            ClearAssigmentsList();
        }
        AritifitialInteligenceAssigmentMove assigment = new AritifitialInteligenceAssigmentMove();
        assigment._aritifitialInteligence = this;
        // SetDestiny runs UpdateAssigment at once, so the owner has to be assigned first; a
        // destination already within reach marks the task completed right away.
        assigment.SetDestiny(point);
        assigment.Initialize();
        _assigmentsList.Add(assigment);
        if (force)
        {
            ProcessCurrentAssigments();
        }
    }

    /// <summary>
    /// Same as Order_MoveToPoint, but with a random point from GeneratePatrolPointAroundSceneSizes;
    /// it is the default task for PATROL_AND_ATTACK.
    /// </summary>
    protected void Order_MoveToRandomRange(bool force = false)
    {
        if (force)
        {
            ClearAssigmentsList();
        }
        AritifitialInteligenceAssigmentMove assigment = new AritifitialInteligenceAssigmentMove();
        assigment._aritifitialInteligence = this;
        assigment.SetDestiny(GeneratePatrolPointAroundSceneSizes());
        assigment.Initialize();
        _assigmentsList.Add(assigment);
        if (force)
        {
            ProcessCurrentAssigments();
        }
    }
    //---------------------------------------
    protected void Damage()
    {
        // FireableObjects.AddDamage reaches this through SendMessage, which Unity delivers to
        // non-public methods too; once dead, hits no longer highlight.
        if (_isDead)
        {
            return;
        }
        if (GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
            GameMode.instance.GlobalPlayer.Vehicle.HitHighlight(gameObject, 1f);
    }
    //---------------------------------------
    protected virtual void Death(string weaponName)
    {
        // Also reached by SendMessage from FireableObjects with the weapon name; the _isDead guard
        // makes later calls do nothing.
        if (_isDead)
        {
            return;
        }
        _isDead = true;
        if (NavMesh != null)
        {
            NavMesh.enabled = false;
        }

        if (_deathEffect != null)
        {
            Instantiate(_deathEffect.gameObject, transform.position, transform.rotation);
        }

        // Only the Targetable component is destroyed here; the GameObject itself goes later,
        // through DestroyObject.
        Targetable targetComponent = SafeGetComponent.GetComponentSafe<Targetable>(gameObject);
        if(targetComponent != null)
        {
            Destroy(targetComponent);
        }

        if (_rewardFromKill != null)
        {
            // The distance to the GlobalPlayer is passed on as text, empty while there is no
            // GameMode or no GlobalPlayer.
            GameMode gameMode = FindObjectOfType<GameMode>();
            Player findedPlayer = gameMode != null ? gameMode.GlobalPlayer : null;
            // KillReward pays only once per instance, whatever Death is called with.
            _rewardFromKill.AddReward(
                weaponName,
                gameObject,
                findedPlayer != null ? Vector3.Distance(transform.position, findedPlayer.transform.position).ToString() : string.Empty
                );
        }

        OnDeath();
    }
    /// <summary>
    /// The event fires before DestroyObject, so handlers run while the object still exists.
    /// </summary>
    protected virtual void OnDeath()
    {
        onDeath?.Invoke();
        DestroyObject();
    }
    //---------------------------------------
    protected virtual void DestroyObject()
    {
        // The delay is in seconds; with 0, Unity destroys the object after the current frame's
        // update.
        Destroy(gameObject, _destroyObjectAfterDeathDelay);
    }
    /// <summary>
    /// Subclasses apply fire and hit-point scaling through these; nothing in this class calls them.
    /// </summary>
    public abstract void SetFireMultiplier(float mult);
    public abstract void SetHpMultiplier(float mult);
}
/// <summary>
/// Base task that holds its owner and a start time. It expires after AI_ASSIGMENTS_TIME_EXPIRED_MAX
/// seconds when the owner allows it, and subclasses decide what expiry and completion mean.
/// </summary>
[Serializable]
public class AritifitialInteligenceAssigment
{
    public const float AI_ASSIGMENTS_TIME_EXPIRED_MAX = 10f;//10 seconds for 1 assigment
    public AritifitialInteligence _aritifitialInteligence;
    /// <summary>
    /// Zero until Initialize; the expiry check skips a zero stamp.
    /// </summary>
    public float _timeStamp;
    bool _isCompleted = false;
    protected bool IsCompleted
    {
        get
        {
            return _isCompleted;
        }
        set
        {
            _isCompleted = value;
        }
    }

    public AritifitialInteligenceAssigment()
    {

    }

    /// <summary>
    /// Starts the expiry clock; each Order_ method calls it after the task is set up.
    /// </summary>
    public void Initialize()
    {
        _timeStamp = Time.time;
    }

    void UpdateTimeStamp()
    {
        if (!_aritifitialInteligence._detectLongTimeAssigments)
        {
            return;
        }

        // Example: initialized at 5 s, the task expires on the first update after 15 s.
        // OnTimeExpired is then called on every later update, not just once.
        if (_timeStamp != 0 && Time.time - _timeStamp > AI_ASSIGMENTS_TIME_EXPIRED_MAX)
        {
            OnTimeExpired();
        }
    }

    protected virtual void OnTimeExpired()
    {

    }
    /// <summary>
    /// Subclasses call base first, so expiry is checked before their own completion test.
    /// </summary>
    public virtual void UpdateAssigment()
    {
        UpdateTimeStamp();
    }
    public bool GetCompleted()
    {
        return IsCompleted;
    }
}

/// <summary>
/// Completes when its target or the target's Targetable is gone, or on expiry; each update caches
/// the distance for GetDistanceToTarget.
/// </summary>
public class AritifitialInteligenceAssigmentAttackTarget : AritifitialInteligenceAssigment
{
    public VehicelTargetibles _target;
    float _distanceToTarget = 0f;
    public AritifitialInteligenceAssigmentAttackTarget()
    {

    }

    public void SetTarget(VehicelTargetibles target)
    {
       _target = target;
        UpdateAssigment();
    }

    public VehicelTargetibles GetTarget()
    {
        return _target;
    }

    public override void UpdateAssigment()
    {
        base.UpdateAssigment();

        //Check distance
        bool isTargetableNull = false;
        if (_target != null && _target.target != null)
        {
            _distanceToTarget = Vector3.Distance(_aritifitialInteligence.transform.position, _target.target.transform.position);
        }
        else
        {
            isTargetableNull = true;
        }
        // The IsCompleted test makes the owner callback fire once, even though the task may be
        // updated again before it is pruned.
        if (isTargetableNull && !IsCompleted)
        {
            IsCompleted = true;
            _aritifitialInteligence.OnAssigmentCompleted(this);
        }
    }

    public float GetDistanceToTarget()
    {
        return _distanceToTarget;
    }
    /// <summary>
    /// Expiry marks the task done without calling OnAssigmentCompleted, so the owner is told only
    /// about vanished targets.
    /// </summary>
    protected override void OnTimeExpired()
    {
        base.OnTimeExpired();
        IsCompleted = true;
    }
}

/// <summary>
/// Lasts _time seconds, 3 by default, counted from Start rather than from Initialize.
/// </summary>
public class AritifitialInteligenceAssigmentAvoid : AritifitialInteligenceAssigment
{
    /// <summary>
    /// Hides the base _timeStamp. The base field still drives the ten-second expiry, which this
    /// class leaves as a no-op.
    /// </summary>
    float _timeStamp;
    float _time = 3f;

    public AritifitialInteligenceAssigmentAvoid()
    {

    }
    public void Start()
    {
        _timeStamp = Time.time;
    }
    public override void UpdateAssigment()
    {
        base.UpdateAssigment();
        // Example: started at 20 s, the task completes on the first update after 23 s.
        if (Time.time - _timeStamp > _time && !IsCompleted)
        {
            IsCompleted = true;
            _aritifitialInteligence.OnAssigmentCompleted(this);
        }
    }
}
