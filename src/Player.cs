/*
 * Runs the player character of an endless runner: Start builds the state machine, touch input,
 * projectile bag and visual models, and each frame Update does targeting, input, shooting, speed
 * and camera work and then counts down the shared timers. FixedUpdate samples the path around the
 * player before stepping the state machine, then accumulates distance, syncs the visual models to
 * the body and kills the player below waterLevel. Collision and trigger callbacks turn contacts
 * into stumbles, deaths, bounces, grinds, boosts or pickups through ContactType, Stumble and Die.
 * The timer fields, stat and statIndex are shared by all of these paths, and nothing past Start
 * works until Start has created the machine.
 */
using System;
using System.Collections;
using UnityEngine;
using AdvancedInspector;

[RequireComponent(typeof(Rigidbody), typeof(ProjectileBag))]
[AdvancedInspector]
public class Player : CachedMonoBehaviour
{
	/// <summary>
	/// Used as a height cutoff in ContactType: contact points at or below 0.1 units above the
	/// player's pivot in local space are ignored as floor contacts.
	/// </summary>
	public const float REACH_TIME = 0.1f;
	
	/// <summary>
	/// Tag strings compared with the tags of collided and triggered objects in the callbacks below.
	/// </summary>
	private const string BOOST = "Boost";
	private const string GRIND = "Grind";
	private const string SLOPE = "Slope";
	private const string GPIS = "GPI";
	private const string TOKEN = "Token";
	private const string FAKIR = "FakirFloor";
		
	/// <summary>
	/// Static, so it survives this instance; Die writes it after raising OnDeath and before
	/// switching to the dead state.
	/// </summary>
	public static DeathType lastDeath = DeathType.Unknown;
	
	// EVENTS -----------------------------------
	
    public event GenericEventHandler OnShot;
	public event ColliderEventHandler OnTouchGround;
	public event GenericEventHandler OnTouch;
	public event GenericEventHandler OnSlam;
	public event GenericEventHandler OnDash;
	public event GenericEventHandler OnSwitchVisual;
	public event OnDeathHandler OnDeath;
	public event GenericEventHandler OnRevive;
	
	// STATE MACHINE ----------------------------
		
	private static Player instance;
	/// <summary>
	/// Created in Start and null before that, which is why Update and FixedUpdate check it before
	/// doing anything.
	/// </summary>
	private StateMachine machine;
	private InputModule input;
		
	// STAT -------------------------------------
	
	private PlayerStat stat;	
	/// <summary>
	/// Extra seconds ShowScoreScreen waits before the score screen when the user still has
	/// batteries in game.
	/// </summary>
	public float extraLifeTimer = 0;
	/// <summary>
	/// Held so that ExtraLifeUsed can stop a pending score screen after a revive.
	/// </summary>
	private IEnumerator scoreScreenRoutine;
	
	/// <summary>
	/// Index into stats; PowerDown sets 0 and a finished power-up sets 1, and Powered reads the
	/// isPower flag of this entry rather than the stat field.
	/// </summary>
	[SerializeField]
	private int statIndex;
	[Inspect] public PlayerStat[] stats;

	// MECHANICS --------------------------------

	private float speedRatio;
	/// <summary>
	/// Unboosted run speed; UpdateSpeed rewrites it each frame outside the tutorial, and
	/// CurrentSpeed applies the boost on top.
	/// </summary>
	private float currentSpeed;
	[Inspect]
	[ReadOnly]
	[Descriptor(Group = "State")]
	public float verticalVelocity;
	
	[Inspect]
	[Descriptor(Group = "State")]
	[ReadOnly]
	public bool sliding = false;
	
	/// <summary>
	/// Checked with the shot input in Update so a shot is not fired while this flag is set; only
	/// the Shooting setter changes it here.
	/// </summary>
	private bool shooting = false;
	
	[Inspect] public float gravity = 9.81f;
	[Inspect] public float counterGravity = 20.0f;
	
	/// <summary>
	/// Gates BOOST triggers; when false, a BOOST trigger falls through to the GPI pickup branch
	/// instead.
	/// </summary>
	private bool canBoost = true;
	
	/// <summary>
	/// Copied from the defaults in Start; NearGround multiplies the two widths to get its
	/// squared-distance threshold.
	/// </summary>
	public float currentRoadWidthLeft;
	public float currentRoadWidthRight;
	
	public DoubleJumpSkill doubleJump;
	
	[Inspect]
	[Descriptor(Group = "Control")]
	public float swipeUpThreshold = 0.25f; 
	[Descriptor(Group = "Control")]
	[Inspect] public float swipeUpTimeThreshold = 1.0f;
	[Inspect]
	[Descriptor(Group = "Control")]
	public float swipeDownThreshold = 0.25f; 
	[Inspect]
	[Descriptor(Group = "Control")]
	public float swipeDownTimeThreshold = 1.0f;
	[Descriptor(Group = "Control")]
	[Inspect] public float tapDelay = 0.2f;
	[Descriptor(Group = "Control")]
	[Inspect] public float dashThreshold = 0.25f;
	[Inspect]
	[Descriptor(Group = "Control")]
	public float dashTimeThreshold = 1.0f;
	[Descriptor(Group = "Control")]
	[Inspect] public float controlSafeFrame = 0.8f;
	[Descriptor(Group = "Control")]
	[Inspect] public bool jumpOnRelease = true; 
	[Descriptor(Group = "Control")]
	[Inspect] public bool slamOnRelease = true;
	[Inspect]
	[Descriptor(Group = "Control")]
	public bool dashOnRelease = true;
	[Descriptor(Group = "Control")]
	[Inspect] public float inputBufferTime = 0.25f;
	[Descriptor(Group = "Control")]
	[Inspect] public float bounceDelay = 0.15f;
	[Descriptor(Group = "Control")]
	[Inspect] public float jumpInputDelay = 0.25f;
	
	[Descriptor(Group = "Boost")]
	[Inspect] public float boostMultiplicator = 2.0f;
	[Inspect]
	[Descriptor(Group = "Boost")]
	public float boostTime = 2.0f;
	[Inspect]
	[Descriptor(Group = "Boost")]
	public float boostEnergy = 10.0f;	
	/// <summary>
	/// While positive, CurrentSpeed multiplies by boostMultiplicator; ActivateBoost sets it to
	/// boostTime and Revive to 15 seconds.
	/// </summary>
	private float boostTimer;	
	/// <summary>
	/// Cooldowns counted down in Update; CanDash and CanSlam report true once they reach zero or
	/// below.
	/// </summary>
	public float dashTimer;
	public float slamTimer;
	/// <summary>
	/// Set to Stat.recoveryTime by a stumble; a further stumble while it is still positive calls
	/// Die with DeathType.Slide.
	/// </summary>
	private float recoveryTimer;
	/// <summary>
	/// Grows through MakeInvincible and is overwritten with 1 on a stumble; any positive value
	/// makes Invincible true.
	/// </summary>
	private float invincibleTimer;
	
	[Inspect]
	[Descriptor(Group = "Ground")]
	public float groundDistanceMin = 1.5f;
	[Descriptor(Group = "Ground")]
	[Inspect] public float groundDistanceMax = 2.5f;
	[Descriptor(Group = "Ground")]
	[Inspect] public float groundLandingSpeed = 5.0f;
	[Descriptor(Group = "Ground")]
	[Inspect] float roadWidthLeft = 2.5f;
	[Inspect]
	[Descriptor(Group = "Ground")]
	float roadWidthRight = 2.5f;
	
	public bool isTransforming = false;
	public bool isSuperActioning = false;
	/// <summary>
	/// Countdown of the transformation started by PowerUp; when Update drives it to zero or below,
	/// the power stat at index 1 is applied.
	/// </summary>
	public float powerUpTimer;
	[Descriptor(Group = "Misc")]
	[Inspect] public float powerUpTime = 1.5f;
	[Descriptor(Group = "Misc")]
	[Inspect] public float powerUpTimeScale = 0.35f;
	[Descriptor(Group = "Ground")]
	[Inspect] public float fallJumpBuffer = 0.2f;
	
	/// <summary>
	/// Written by ContactType from side-facing normals and reset to Middle at the end of every
	/// FixedUpdate, after the state machine has run.
	/// </summary>
	private PlayerDirection wallCollision;
	
	/// <summary>
	/// Remembers which camera UpdateCamera last chose, so each transition is started once instead
	/// of every frame.
	/// </summary>
	private bool inSafeFrame;
	
	[Inspect] 
	[Descriptor(Group = "Camera")]
	public CameraContext airCamera = new CameraContext();
	[Descriptor(Group = "Camera")]
	[Inspect] public float airTransition = 0.5f;
	[Descriptor(Group = "Camera")]
	[Inspect] public float cameraVerticalSafeFrame = 0.8f;
	[Inspect] 
	[Descriptor(Group = "Camera")]
	public CameraContext slamShake = new CameraContext();
	[Descriptor(Group = "Camera")]
	[Inspect] public float slamShakeTime = 0.5f;
	[Descriptor(Group = "Camera")]
	[Inspect] public float slamShakeTransition = 0.1f;
	[Descriptor(Group = "Camera")]
	[Inspect] public CameraContext deathCamera = new CameraContext();
	[Inspect]
	[Descriptor(Group = "Camera")]
	public float deathTransition = 0.5f;
	[Descriptor(Group = "Camera")]
	[Inspect] public CameraContext pitCamera = new CameraContext();
	[Inspect]
	[Descriptor(Group = "Camera")]
	public CameraContext powerUpCamera = new CameraContext();
	
	public CameraBehaviour cameraBehaviour;
	
	// TARGETING -------------------------------
	
	[Descriptor(Group = "Misc")]
	[Inspect] public float targetMinRange = 10.0f;
	[Inspect]
	[Descriptor(Group = "Misc")]
	public float targetMaxRange = 45.0f;
	[Descriptor(Group = "Misc")]
	[Inspect] public float targetAngle = 15.0f;
	
	// BALL ------------------------------------
	
	private ProjectileBag ballBag;
	
	// PATH MANAGMENT --------------------------
	
	private Path path;
	public Vector3 pathForward;
	public Vector3 pathNormal;
	public Vector3 pathProjection;
	public float pathDistance;
	private float distanceOnCurrentPath;
	public float totalDistance;
	
	
	[Descriptor(Group = "Misc")]
	[Inspect] public float jumpControlDelay = 0.15f;
	/// <summary>
	/// Chosen afresh each Update by FindTargets; the parameterless Shot aims at it.
	/// </summary>
	private Targetable target;
	/// <summary>
	/// Velocity state carried between UpdateVisual calls by SmoothDamp and SmoothRotation;
	/// resetting it would make the smoothing jump.
	/// </summary>
	private Vector3 velocity;
	private Vector3 smoothVelocity;
	private Vector3 smoothUpVelocity;
	public bool waitForTransform;
	
	// VISUALS & ANIMATIONS
	
	[Descriptor(Group = "Misc")]
	[Inspect] public float powerJumpControlDelay = 1.0f;
	[Descriptor(Group = "Misc")]
	[Inspect] public float powerModeExplosion = 100f;
    [Descriptor(Group = "Misc")]
    [Inspect]
    public float runAnimationSpeedOffset =0.5f;
	
	/// <summary>
	/// Both visual models are instantiated by LoadVisual; SwitchVisual keeps only the one matching
	/// Powered active.
	/// </summary>
	private CharacterData characterData;
	private GameObject normalVisual;
	private GameObject powerVisual;
	private Animator normalAnimator;
	private Animator powerAnimator;
	
	// MISC
	
	[Inspect]
	[Descriptor(Group = "Misc")]
	public HopType hop = HopType.Propeller;
	[Descriptor(Group = "Misc")]
	[Inspect] public float invincibleTime = 1.0f;
	[Inspect]
	[Descriptor(Group = "Misc")]
	public float waterLevel = -6.0f;
	[Descriptor(Group = "Misc")]
	[Inspect] public float idleBreakInterval = 5.0f;
	public Protection protection;
	[Descriptor(Group = "Misc")]
	[Inspect] public float energyDistance = 0.1f;
	[Descriptor(Group = "Misc")]
	[Inspect] public float powerJumpEnergy = 100f;
	[Inspect]
	[RangeValue(0,1)]
	[Descriptor(Group = "Misc")]
	public float pipeDamping = 0.5f;

	// MASK ------------------------------------

	public int rayMask;
	
	// TUTORIAL
	
	private bool boy = true;
	
	#region PROPERTIES
	
	/// <summary>
	/// Assigned in both Awake and Start, so the most recent Player to run either wins.
	/// </summary>
	public static Player Instance 
	{ 
		get 
		{ 
			return instance; 
		}
	}

	public StateMachine Machine 
	{ 
		get 
		{ 
			return machine; 
		} 
	}
	
	public InputModule Input 
	{ 
		get 
		{ 
			return input; 
		} 
	}
	
	[Inspect]
	[Descriptor(Group = "State")]
	public PlayerStat Stat 
	{ 
		get 
		{ 
			return stat; 
		} 
	}
	
	[Inspect]
	public int StatIndex 
	{
		get
		{
			return statIndex;
		}
		// Setting the current value or an index at or beyond stats.Length changes nothing;
		// otherwise the stat is replaced and SwitchVisual swaps models and raises OnSwitchVisual.
		set
		{
			if (statIndex == value) {
				return;
			}
			
			if (stats.Length <= value) {
				return;
			}
			
			statIndex = value;
			stat = stats[statIndex];
			
			SwitchVisual();
		}
	}
	
	[Descriptor(Group = "State")]
	[Inspect]
	public bool Alive
	{
		get
		{
			// Outside play mode the machine does not exist, so the inspector sees false instead of
			// dereferencing it.
			if (!Application.isPlaying) {
				return false;
			}
			
			return !machine.IsInState(typeof(PlayerDeadState));
		}
	}
	
	[Inspect]
	[Descriptor(Group = "State")]
	public bool Running
	{
		get
		{
			if (!Application.isPlaying) {
				return false;
			}
			
			// True as soon as the machine leaves PlayerSpawnState, including while dead.
			return !machine.IsInState(typeof(PlayerSpawnState));
		}
	}
	
	[ReadOnly]
	[Inspect]
	[Descriptor(Group = "State")]
	public float CurrentSpeed
	{
		get
		{
			if (!Application.isPlaying) {
				return 0f;
			}
			
			// Boost is applied on read only: with currentSpeed 10 and boostMultiplicator 2 this
			// returns 20 while boostTimer is positive.
			return boostTimer > 0 ? currentSpeed * boostMultiplicator : currentSpeed;
		}
		// Clamps to the stat range without the boost; UpdateSpeed overwrites the value next frame
		// unless the tutorial is running.
		set { currentSpeed = Mathf.Clamp(value, stat.minRunSpeed, stat.maxRunSpeed); }
	}
	
	[Inspect]
	[Descriptor(Group = "State")]
	public Targetable Target
	{
		get { return target; }
	}
	
	[Descriptor(Group = "State")]
	[ReadOnly]
	[Inspect]
	public bool Boosted
	{
		get { return boostTimer > 0f; }
	}
	
	public bool CanTriggerBoost
	{
		get { return canBoost; }
		set { canBoost = value; }
	}
	
	[Descriptor(Group = "State")]
	[Inspect]
	public bool Shooting
	{
		get { return shooting; }
		set { shooting = value; }
	}

	public Type CurrentState
	{
		get { return machine == null || machine.CurrentState == null ? null : machine.CurrentState.GetType(); }
	}
	
	[Descriptor(Group = "State")]
	[Inspect]
	public string State
	{
		get { return null == CurrentState ? string.Empty : CurrentState.Name; }
	}
	
	public float SwipeUpThreshold
	{
		get 
		{ 
			// Converts a screen-height fraction into pixels: 0.25 with sensitivity 1 on a
			// 1080-pixel-high screen gives 270.
			return swipeUpThreshold * Manager<OptionManager>.Instance.ControlSensitivity * (float)Screen.height;
		}
	}
	
	public float SwipeDownThreshold
	{
		get 
		{ 
			return swipeDownThreshold * Manager<OptionManager>.Instance.ControlSensitivity * (float)Screen.height;
		}
	}
	
	public float DashThreshold
	{
		get 
		{ 
			// Same scaling as the swipe thresholds but measured against screen width, since dashes
			// are horizontal.
			return dashThreshold * Manager<OptionManager>.Instance.ControlSensitivity * (float)Screen.width;
		}
	}

	public float DefaultRoadWidthLeft
	{
		get { return roadWidthLeft; }
	}
	
	public float DefaultRoadWidthRight
	{
		get { return roadWidthRight; }
	}
	
	public float TotalDistance
	{
		get { return totalDistance; }
	}
	
	public bool InRecovery
	{
		get { return recoveryTimer > 0; }
	}
	
	public bool Invincible
	{
		get 
		{ 
			// Any one of four sources is enough; the cast requires the current state to be a
			// PlayerState, so this must not be read before Start has set a state.
			return invincibleTimer > 0  ||  powerUpTimer > 0 || Manager<GameManager>.Instance.invincible || ((PlayerState)machine.CurrentState).Invincible;
		}
	}
	
	public PlayerDirection WallCollision
	{
		get { return wallCollision; }
	}
	
	public ProjectileBag BallBag
	{
		get { return ballBag; }
	}
	
	public bool Boy
	{
		get { return boy; }
	}

	#region VISUAL
	
	public CharacterData Character
	{
		get { return characterData; }
	}
	
	public GameObject Visual
	{
		get { return Powered ? powerVisual : normalVisual; }
	}
	
	public GameObject PowerVisual
	{
		get { return powerVisual; }
	}
	
	public GameObject NormalVisual
	{
		get { return normalVisual; }
	}
	
	public Animator Animator
	{
		get { return Powered ? powerAnimator : normalAnimator; }
	}
	
	#endregion

	public bool Powered 
	{ 
		// Reads the stats array by index, so SwitchStat changing the stat field does not change
		// Powered or the active visual.
		get { return stats[StatIndex].isPower; }
	}
	
	public bool Hardened
	{
		get
		{
			// The as-cast result is dereferenced, so the current state must be a PlayerState.
			PlayerState state = machine.CurrentState as PlayerState;
			return state.InPower;
		}
	}
	
	public bool CanPowerUp
	{
		get 
		{
			PlayerState state = machine.CurrentState as PlayerState;
			return state.CanPowerUp;
		}
	}

	public bool CanDash
	{
		get { return dashTimer <= 0; }
	}
	
	public bool CanSlam
	{
		get { return slamTimer <= 0; }
	}
	
	public float SpeedFactor
	{
		// Includes the boost, so it can exceed 1: at maxRunSpeed with boostMultiplicator 2 it
		// returns 2.
		get { return CurrentSpeed / Stat.maxRunSpeed; }
	}
	
	#endregion
	
	#region MONO UPDATE

	protected override void Awake()
	{
		base.Awake();
		// Set in Awake so other components' Start methods can already reach Player.Instance.
		instance = this;
	}

	void Start()
	{
		instance = this;

		// Without a GameManager the machine is never created, which leaves Update and FixedUpdate
		// permanently returning early.
		if(Manager<GameManager>.Instance == null)
			return;
		
		// Must exist before LoadVisual, which calls machine.ReloadState.
		machine = new StateMachine(this);
		
		LoadVisual();
				
		if(Animator == null)
			UDebug.LogError("No Animator Found on Visual Player");
		
		// INPUT
		
		input = new InputTouch(this);
		ballBag = GetComponent<ProjectileBag>();
		
        // INIT STATS
		
		machine.SwitchState(new PlayerSpawnState(machine, this));
		
		stat = stats[statIndex];
		currentSpeed = stat.minRunSpeed;
		
		currentRoadWidthLeft = roadWidthLeft;
		currentRoadWidthRight = roadWidthRight;

		// Shift binds tighter than OR, so this combines bits for layers 0, 14 and 18: 1 + 16384 +
		// 262144 = 278529.
		rayMask = 1 << 0 | 1 << 14 | 1 << 18;

        // CARACTER EQUIP PATCH

		Manager<InventoryManager>.Instance.SpawnEquipedItems(this);
	}
	
	/// <summary>
	/// Control work runs only while alive and out of the spawn state, but the timers below tick
	/// whenever the game is not paused, including after death.
	/// </summary>
	void Update()
	{
        // SKIP IF NULL OR PAUSE
        if (Manager<GameManager>.Instance == null || Manager<GameManager>.Instance.Pause)
			return;

        // SKIP IF NULL OR PAUSE
		if (machine == null || Manager<LevelGeneratorManager>.Instance == null)
			return;
		
        // CONTROLS
        if (Alive && Running)
        {
            // TARGETING
			FindTargets();
			
            // INPUT
            if (Manager<GameManager>.Instance.control)
                input.Update();

            // CHECK FOR INPUT BALL
			if (input.Shot() && !shooting && ballBag.CanShoot)
				Shot();
            
            // UPDATE SPEED FROM CURVE
            UpdateSpeed();
            
			// CAMERA SAFE FRAME
			UpdateCamera();
        }
        
        // UTILITIES TIMERS

        if(boostTimer > 0)
            boostTimer -= Time.deltaTime;
        
        if (dashTimer > 0)
            dashTimer -= Time.deltaTime;
		
        if (slamTimer > 0)
            slamTimer -= Time.deltaTime;

        if(recoveryTimer > 0)
            recoveryTimer -= Time.deltaTime;
        
        if(invincibleTimer > 0)
            invincibleTimer -= Time.deltaTime;
        
        // Completes a power-up started by PowerUp: the stat change, explosion and stats report are
        // delayed until this countdown ends.
        if (powerUpTimer > 0)
        {
			powerUpTimer -= Time.deltaTime;
			
			if (powerUpTimer <= 0)
			{
				StatIndex = 1;
				GPI.Explode (null, transform.position, powerModeExplosion, 0, 0);
				Manager<StatsManager>.Instance.PoweredUp();
				
				// Time scale is only restored when no super action is running, leaving that state
				// to manage it.
				if (!isSuperActioning)
					TimeManager.SetTarget(1f, 0.25f);
				
				isTransforming = false;
				
				cameraBehaviour.RemoveAdditive(0.25f);
			}   
        }
	}
	
	void FixedUpdate()
	{
        // SKIP IF NULL OR PAUSE
        if (machine == null || Manager<LevelGeneratorManager>.Instance == null || Manager<GameManager>.Instance.Pause)
			return;

        // Path data is refreshed before machine.Update so the states work with this step's
        // forward, normal and projection.
        Manager<LevelGeneratorManager>.Instance.GetPathData(transform.position, out pathForward, out pathNormal, out pathProjection);
		// CONTROLS
		machine.Update();
		
		// DISTANCE METER
		UpdateDistance();
		
		// UPDATE VISUAL
		UpdateVisual();

		// CHECK LE FOND
		if (transform.position.y < waterLevel)
			Die(DeathType.Water);
		
		// Cleared after the machine has read it; collision callbacks set it again for the next
		// step.
		wallCollision = PlayerDirection.Middle;
	}
	
	#endregion
	
	#region COLLISION & TRIGGER CALLBACK
	
	/// <summary>
	/// Grind objects switch straight to the grind state; any other object is judged per obstacle
	/// component by comparing stumbleStrength with obstacle.strength.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if (!Alive)
			return;
		
		string tag = collision.gameObject.tag;
		
        // Tokens and fakir floors never cause stumbles or deaths here.
        if (tag == TOKEN || tag == FAKIR) 
			return;

		if (tag == GRIND)
		{
            Path path = collision.gameObject.GetComponent<Path>();
            if (null != path)
                machine.ForceSwitchState(new PlayerGrindState(machine, this, path));
        }
        else
        {
            Obstacle[] obstacles = collision.gameObject.GetComponents<Obstacle>();

            PlayerDirection direction;
			CollisionType contact = ContactType(collision, out direction);

			if (obstacles.Length > 0)
			{
				foreach(Obstacle obstacle in obstacles)
				{
					// Equal or greater strength breaks the obstacle, then the contact decides.
					// Example: strength 2 against 1 hits it and nothing else unless bouncing; 1
					// against 1 hits and stumbles whatever the contact; 0 against 1 leaves it and
					// lets Stumble or Die follow the contact.
					if (obstacle.Destroyed)
						continue;
					
					// Strench ---------------
					
					if(Stat.stumbleStrength >= obstacle.strength)
						obstacle.Hit(this, 1);
					
					// STUMBLE -------------
					
					if (contact == CollisionType.Bounce)
					{
						// Landing on top bounces into a jump, except during a slam.
						if (!(machine.CurrentState is PlayerSlamState))
							machine.SwitchState(new PlayerJumpState(machine, this));
					}
					else if (Stat.stumbleStrength == obstacle.strength)
					{
						// The first contact point supplies the position and normal passed to the
						// stumble.
						Stumble(direction, collision.contacts[0].point, collision.contacts[0].normal);
					}
					else if (Stat.stumbleStrength < obstacle.strength)
					{
						// This return leaves the whole callback, so further obstacle components on
						// the same object are skipped.
						if (contact == CollisionType.Safe)
							return;
	
						if (contact == CollisionType.Stumble)
						{
							Stumble(direction, collision.contacts[0].point, collision.contacts[0].normal);
						}
						else if (contact == CollisionType.Die)
						{
							Die(DeathType.Wall);
						}
					}
				}
			}
			else
			{				
				// Objects without Obstacle components are judged by contact geometry alone.
				if (contact == CollisionType.Safe)
					return;
				
				if (contact == CollisionType.Stumble)
				{
					Stumble(direction, collision.contacts[0].point, collision.contacts[0].normal);
				}
				else if (contact == CollisionType.Die)
				{
					Die(DeathType.Wall);
				}
			}
        }
    }

    /// <summary>
    /// Only called for ContactType's side effect of updating wallCollision while touching; the
    /// returned type is discarded.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
		if (!Alive)
			return;
		
        PlayerDirection direction;
        ContactType(collision, out direction);
    }
	
	void OnTriggerEnter(Collider collider)
	{
		if (!Alive)
			return;
		
		// Every GPI component on the collider is used, in component order.
		if (collider.gameObject.tag == BOOST && canBoost)
		{
			ActivateBoost();
		}
		else
		{
			GPI[] gpis = collider.GetComponents<GPI>();
			for(int i = 0; i < gpis.Length; i++)
				gpis[i].Use(this);
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if (!Alive)
			return;
		
		// Sliding lasts while inside a SLOPE trigger; since dead players skip these callbacks, a
		// flag set before death is not cleared by leaving afterwards.
		if (collider.gameObject.tag == SLOPE)
		{
            sliding = true;
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if (!Alive)
			return;
		
		if (collider.gameObject.tag == SLOPE)
		{
            sliding = false;
		}
	}
		
    void OnDestroy()
    {
    }

    /// <summary>
    /// Touching the player raises OnTouch only during the spawn state, i.e. alive but not yet
    /// running.
    /// </summary>
    protected virtual void OnMouseDown()
    {
        if (Alive && !Running)
		{
			if(OnTouch != null) 
				OnTouch();
		}
    }
	
	#endregion // COLLISION & TRIGGER CALLBACK

    #region PUBLIC API

    void OnDrawGizmos()
	{
		if (!Running)
			return;
		
		Vector3 right = Vector3.Cross(pathForward, pathNormal).normalized;
		// The plane passes through pathProjection and is spanned by pathForward and its right
		// vector, so this draws the player's position projected onto the road surface.
		Vector3 projection = Math3D.PointPlaneProjection(pathProjection, pathForward + pathProjection, right + pathProjection, transform.position);
						
		Gizmos.color = Color.cyan;
		Gizmos.DrawSphere(projection, 0.25f);
	}

	/// <summary>
	/// The sound and HUD countdown run in every case; the stat drops back to index 0 only when
	/// alive and powered.
	/// </summary>
	public void PowerDown()
    {
        AudioManager.Play("PowerDown", transform.position);

        IngameHudScreen.Instance.HideCountDownPower(false);

        if (Alive && Powered)
        {
			Animator.SetTrigger("PowerDown");
            StatIndex = 0;

        }
        IngameHudScreen.Instance.HideCountDownPower(false);
    }
	
	/// <summary>
	/// Consumes one in-game battery and starts the slowdown, animation and camera; the power stat
	/// itself is applied later by Update when powerUpTimer expires. Returns whether the power-up
	/// started.
	/// </summary>
	public bool PowerUp()
	{
		if (Alive && CanPowerUp && StatIndex != 1 && Manager<UserManager>.Instance.BatteriesInGame > 0)
        {
            AudioManager.Play("PowerUp", transform.position);
            Manager<UserManager>.Instance.BatteriesInGame--;
            Manager<EnergyManager>.Instance.StartPowerMode();
			
			// POWER TIMER
			powerUpTimer = powerUpTime;
			
			// SLOW
			TimeManager.SetTarget(powerUpTimeScale, powerUpTime);

            // ANIMATON
            isTransforming = true;
            Animator.SetTrigger("PowerUp");

			// ADDITIVE
			cameraBehaviour.AdditiveTransition(powerUpCamera, powerUpTime);

            IngameHudScreen.Instance.ShowCountDownPower();
			
			return true;
		}
		    
		return false;
	}
	
	#endregion
	
	/// <summary>
	/// Classifies a collision from the player's local frame. Contacts at or below REACH_TIME height
	/// are skipped. A normal with local z below -0.7 is a frontal hit; nearly centred (x within
	/// ±0.05) and below height 1 it is a middle stumble, at height 1 or above it returns Die at
	/// once, otherwise x picks Right or Left. A normal with y above 0.7 is a bounce. Priority is
	/// Die, Stumble, Bounce, then Safe.
	/// </summary>
	private CollisionType ContactType(Collision collision, out PlayerDirection direction)
	{
		direction = PlayerDirection.Middle;
		bool result = false;
		bool bounce = false;
			
		foreach(ContactPoint contact in collision.contacts)
		{
			Vector3 local = transform.InverseTransformPoint(contact.point);
			
			if (local.y <= REACH_TIME)
				continue;
			
			Vector3 forward = transform.InverseTransformDirection(contact.normal);
			if (forward.z < -0.7f)
			{
				result = true;
				
				// Example: a point at local height 1.5 with normal (0, 0, -1) returns Die; at
				// height 0.5 with normal (0.3, 0, -0.9) it records Right and ends as Stumble.
				if (forward.x < 0.05f && forward.x > -0.05f)
				{
					if (local.y < 1) 
					{
						result = true;
						direction = PlayerDirection.Middle;
					}
					else
					{
						return CollisionType.Die;
					}
				}
				else if (forward.x > 0.05f)
				{
					direction = PlayerDirection.Right;
				}
				else if (forward.x < 0.05f)
				{
					direction = PlayerDirection.Left;
				}
			}
			
			if (forward.y > 0.7f)
			{
				bounce = true;
			}
            // Side-facing normals mark the wall side: a normal pushing toward +x means the wall is
            // on the left.
            if (forward.x > 0.7f)
            {
                wallCollision = PlayerDirection.Left;
            }
            if (forward.x < -0.7f)
            {
                wallCollision = PlayerDirection.Right;
            }

		}
		
		if (result)
			return CollisionType.Stumble;
		
		if (bounce)
			return CollisionType.Bounce;
				
		return CollisionType.Safe;
		
	}
	
	public void SlamShake()
	{
		cameraBehaviour.AdditiveTransition(slamShake, slamShakeTransition);
		// Invoke calls StopSlamShake by name after slamShakeTime seconds, ending the additive
		// camera shake.
		Invoke("StopSlamShake", slamShakeTime);
	}
	
	private void StopSlamShake ()
	{
		cameraBehaviour.RemoveAdditive(slamShakeTransition);
	}
	
	// STATS MANAGEMENT
	
	public void SwitchStat(PlayerStat stat)
	{
		this.stat = stat;
	}

	/// <summary>
	/// Rebuilds both visual models from the first equipped CharacterData, so at least one character
	/// must be equipped. The old models are destroyed first; the new ones get their animators, the
	/// machine reloads its state, and the matching model is activated and snapped to the body.
	/// </summary>
	public void LoadVisual()
	{
		if (normalVisual)
		{
			Destroy(normalVisual);
			Destroy(powerVisual);
		}
		
		//EQUIPED ITEM 
		
		characterData = null;
		foreach(CharacterData chara in Manager<InventoryManager>.Instance.GetItemsByType<CharacterData>())
		{
			if(chara.currentState.equiped)
			{
				characterData = chara;
				break;
			}
		}
		
		//VISUALS
		
		normalVisual = (GameObject)Instantiate(characterData.normalPrefab);
		powerVisual =  (GameObject)Instantiate(characterData.powerPrefab);
		
		normalVisual.transform.position = Vector3.zero;
		normalAnimator = normalVisual.GetComponent<Animator>();
		
		powerVisual.transform.position = Vector3.zero;
		
		powerAnimator = powerVisual.GetComponent<Animator>();
		
		machine.ReloadState();
		SwitchVisual();
		ResetVisual();
	}
	
	void SwitchVisual()
	{
		if (!Powered)
		{
			powerVisual.SetActive(false);
			normalVisual.SetActive(true);
		}
		else
		{
			normalVisual.SetActive(false);
			powerVisual.SetActive(true);
		}

		if (OnSwitchVisual != null)
			OnSwitchVisual();
	}
	
	public void Slamed()
	{
		if(OnSlam != null) 
			OnSlam();
	}
	
	public void Dashed()
	{
		if(OnDash != null) 
			OnDash();
	}
	
	public void Shot()
	{
		// Aims at the current target; with none, ShootFromPosition shoots from the player's
		// transform.
		Shot(target);
	}
	
	public void Shot(Targetable targetable)
	{
		// Shots need a running, alive player, a projectile type in the bag and a state that allows
		// shooting.
		if (!Running || !Alive)
			return;

        if (BallBag.GetProjectileType() == null)
            return;

		if (!(machine.CurrentState as PlayerState).CanShot)
			return;
		
		// STATS
		
		Manager<StatsManager>.Instance.Shot();
		
		// EVENT
		
		if(OnShot != null) 
            OnShot();
		
		// ANIMATION
		
		switch(BallBag.Projectile.animation)
		{
			// ShotType selects the throw variant: 0 for Throw, 1 for football, 2 for frisbee;
			// kicks use their own trigger.
			case Projectile.AnimationType.Throw: 
				Animator.SetFloat("ShotType", 0);
				Animator.SetTrigger("Throw");
				break;
				
			case Projectile.AnimationType.ThrowFootball:
				Animator.SetFloat("ShotType", 1);
				Animator.SetTrigger("Throw");
				break;
				
			case Projectile.AnimationType.Kick:
                Animator.SetTrigger("Kick");
				break;
				
			case Projectile.AnimationType.ThrowFrisbee:
				Animator.SetFloat("ShotType", 2);
				Animator.SetTrigger("Throw");
				break;
		}
		
		// SHOOT
		
		if(targetable == null)
		    ballBag.ShootFromPosition(transform);
		else 
		{
			// Marking the target as used stops FindTargets from picking it again.
			targetable.used = true;
			ballBag.Shoot(targetable);
		}
	}
	
	public void Spawn()
	{
		machine.ForceSwitchState(new PlayerSpawnState(machine, this));
	}
	
	public void Run()
	{
		// The bag is attached to a bone before the run state starts.
		InitBalls();
		machine.ForceSwitchState(new PlayerRunState(machine, this));
	}
	
	public void InitBalls()
	{
        if (BallBag.Projectile == null)
            return;

		// Kicks hold the ball at the right foot and all other animations at the right hand;
		// FindBone returns null if the bone name is absent.
		if(BallBag.Projectile.animation != Projectile.AnimationType.Kick)
			ballBag.InitBag(FindBone("hand_R"));
		else 
			ballBag.InitBag(FindBone("Foot_R"));
	}
	
	public void Jump(float impulse, float speed, float gravity)
	{
		if (!Running || !Alive)
			return;

		UDebug.Log("JUMP From Player");
		machine.ForceSwitchState(new PlayerJumpState(machine, this, impulse, speed, gravity));
	}
	
	public void TrampolineJump(float impulse, float speed, float gravity)
	{
		if (!Running || !Alive)
			return;
		machine.ForceSwitchState(new PlayerTrampolineJumpState(machine, this, impulse, speed, gravity));
	}
	
	public void PowerJump(Vector3 position, Vector3 direction, float speed, Vector3 gravity)
	{
		if (!Running || !Alive)
			return;
		
		// The body is placed at the jump origin before the state starts.
		transform.position = position;
		machine.ForceSwitchState(new PlayerPowerJumpState(machine, this, direction, speed, gravity));
	}
	
	public void SuperAction(SuperAction action)
	{
		if (!Running || !Alive)
			return;
			
		Machine.SwitchState(new PlayerSuperActionState(Machine, this, action));
	}
	
    public void Teleport(Vector3 position, Quaternion rotation)
    {
        rigidbody.MovePosition(position);
        rigidbody.MoveRotation(rotation);
        
        // Visual and camera are reset together with the body so neither smooths across the jump.
        ResetVisual();
        
        cameraBehaviour.ContextReset();
    }
    
    public void EnterPortal(Portal portal)
    {
        // The sky mode is switched along with the portal state, warp zone on entry and normal on
        // exit.
        CameraSky.instance.SetSkyMode(SkyMode.WarpZone);
        Machine.ForceSwitchState(new PlayerPortalInState(Machine, this, portal));
    }
    
    public void ExitPortal()
    {
        CameraSky.instance.SetSkyMode(SkyMode.Normal);
        Machine.ForceSwitchState(new PlayerPortalOutState(Machine, this, Manager<LevelGeneratorManager>.Instance.Portal));
    }
	
    public void ResetVisual()
    {
        // Only the active visual is snapped; the inactive one catches up through UpdateVisual.
        Visual.transform.rotation = transform.rotation;
        Visual.transform.position = transform.position;
    }
    
    void UpdateVisual()
    {	
		// With root motion the animation moves the character, so the body follows the visual;
		// otherwise the visuals follow the body with 0.05-second smoothing.
		if (Animator.applyRootMotion)
		{
			transform.position = Visual.transform.position;
			transform.rotation = Visual.transform.rotation;
		}
		else
		{
            Quaternion rotation = MathUtil.SmoothRotation(Visual.transform.rotation, transform.rotation, ref smoothVelocity, ref smoothUpVelocity, 0.05f);
            // Both visuals are written so the inactive one is already in place when SwitchVisual
            // activates it.
            normalVisual.transform.rotation = rotation;
            powerVisual.transform.rotation = rotation;

            Vector3 visualPosition = Visual.transform.position;
            Vector3 playerPosition = transform.position;
            playerPosition = Vector3.SmoothDamp(visualPosition, playerPosition, ref velocity, 0.05f);
            normalVisual.transform.position = playerPosition;
            powerVisual.transform.position = playerPosition;

		}     
	}
	
	/// <summary>
	/// Accumulates distance run and never decreases it. On a new path the whole projected distance
	/// along it is added: total 120 with a projection of 3 gives 123, then a projection of 5 adds 2
	/// for 125. Moving backwards along a path adds nothing.
	/// </summary>
	void UpdateDistance()
	{
		Path current = Manager<LevelGeneratorManager>.Instance.GetCurrentPath();
	
		if(current == null)
			return;
		
		float tmpTotal = totalDistance;
					  
		if(path != current)
		{
			current.Project(pathProjection, out distanceOnCurrentPath);
			tmpTotal += distanceOnCurrentPath;
			path = current;
		}
		else
		{
			path.Project(pathProjection, out pathDistance);
							
			if (pathDistance > distanceOnCurrentPath)
			{
				tmpTotal += pathDistance - distanceOnCurrentPath;
				distanceOnCurrentPath = pathDistance;
			}
		}
		
		// The HUD and ScoreManager are updated only when the total has grown.
		if(tmpTotal > totalDistance)
		{
			totalDistance = tmpTotal;

			if (IngameHudScreen.Instance != null)
            {
				IngameHudScreen.Instance.UpdateDistance(TotalDistance);
            }

			Manager<ScoreManager>.Instance.Distance = TotalDistance;
            
        }
	}
	
	private void UpdateSpeed()
	{
		if (Manager<GameManager>.Instance.Tutorial)
			return;
		
		// speedRatio climbs linearly from 0 to 1 over timeToMaxSpeed seconds; a zero time divides
		// to infinity and clamps straight to 1.
		speedRatio = Mathf.Clamp(speedRatio + Time.deltaTime / stat.timeToMaxSpeed, 0f, 1f);
		
		float range = stat.maxRunSpeed - stat.minRunSpeed;
		// log10(ratio * 9 + 1) maps 0 to 0 and 1 to 1 with fast early growth: min 10, max 20 and
		// ratio 0.5 give log10(5.5) ≈ 0.74 and a speed of about 17.4.
		currentSpeed = Mathf.Log10(speedRatio * 9f + 1f) * range + stat.minRunSpeed;
	}
	
	void UpdateCamera()
	{	
		// CHECK IF WE ARE IN THE RUN STATE
		if (!Running || cameraBehaviour == null)
			return;
		
		// ARE WE DOUBLE JUMPING ?
		
		PlayerState state = Machine.CurrentState as PlayerState;
			
		// Only states that request the air camera take part.
		if (state == null || !state.AirCamera)
			return;
		
		if (SafeFrameCheck())
		{
			// Returns to the default camera only once the player is both inside the safe frame and
			// near the road; leaving the frame switches to the air camera.
			if (!inSafeFrame && NearGround())
			{
				inSafeFrame = true;
				cameraBehaviour.Transition(cameraBehaviour.Default, airTransition);
			}
		}
		else
		{
			if (inSafeFrame)
			{
				inSafeFrame = false;
				cameraBehaviour.Transition(airCamera, airTransition);
			}
		}
	}
	
	void FindTargets()
	{
		RegisteredMonoBehaviour[] instances = RegisteredMonoBehaviour.GetInstances(typeof(Targetable));
		Targetable candidate = null;
		float distance = float.MaxValue;
		
		for (int i = 0; i < instances.Length; ++i)
		{
			Targetable t = (Targetable)instances[i];
			
			if (t.used)
				continue;
				
            float sqrDistance = (t.transform.position - transform.position).sqrMagnitude;
			
			// Squared distances are compared with squared ranges: the defaults 10 and 45 keep
			// targets between 100 and 2025.
			if (sqrDistance > targetMaxRange * targetMaxRange 
		    ||	sqrDistance < targetMinRange * targetMinRange)
				continue;
			
			float angle = Vector3.Angle(transform.forward, t.transform.position - transform.position);
			
			// Targets outside the targetAngle cone are still kept if the camera can see them.
			if(angle >= targetAngle && !AmIOnScreen.IsSeenByCam(t.transform.position, targetMaxRange))
				continue;
			
			// Higher priority wins and ties go to the nearer target.
			if (candidate == null || t.priority > candidate.priority
			|| (t.priority == candidate.priority && sqrDistance < distance))
			{
				candidate = t;
				distance = sqrDistance;
			}
		}
		
		target = candidate;
	}
	
	// API ----------------------------------------
	
	public void Stumble(PlayerDirection direction, Vector3 position, Vector3 normal)
	{
        // Hardened or globally invincible players ignore stumbles, as does a player already
        // stumbling.
        if (Hardened || Manager<GameManager>.Instance.invincible)
        {
            return;
        }
            
		if (!machine.IsInState(typeof(PlayerStumbleState)))
		{
            if (!InRecovery)
            {
				Manager<StatsManager>.Instance.Stumbled();
                machine.ForceSwitchState(new PlayerStumbleState(machine, this, direction));
				
				recoveryTimer = Stat.recoveryTime;
				// A stumble grants one second of invincibility, which Die respects: with
				// recoveryTime 3 a second stumble at 0.5 s does nothing, while one at 2 s calls
				// Die with Slide.
				invincibleTimer = 1f;
            }
            else
            {
                Die(DeathType.Slide);
            }
		}
	}
		
	public void Die(DeathType death)
	{
		if (!Alive)
			return;
				
		// Water deaths ignore invincibility and protection; portal transitions block all deaths.
		if (Invincible && death != DeathType.Water)
			return;
		
		if (CurrentState == typeof(PlayerPortalInState) || CurrentState == typeof(PlayerPortalOutState))
			return;
        
        // A protection absorbs the death and grants invincibleTime seconds; its used flag is read
        // from the Protection type.
        if (protection != null && !Protection.used && death != DeathType.Water)
        {
			protection.Use();
            MakeInvincible(invincibleTime);
			return;
        }
		
		// Listeners run before lastDeath is stored and before the dead state starts.
		if(OnDeath != null)
			OnDeath(death);
					
		// SAVE DEATH REASON
		
		lastDeath = death;
				
		// CAMERA EFFECT
		
        if (death != DeathType.Water)
			cameraBehaviour.Transition(deathCamera, deathTransition);
		else
			cameraBehaviour.Transition(pitCamera, deathTransition);
			
		machine.ForceSwitchState(new PlayerDeadState(machine, this, death));
		
		// ALTER ENDING
		
        if (Manager<LevelGeneratorManager>.Instance.Portal == null)
        {
			if(!Manager<GameManager>.Instance.Tutorial)
			{
				scoreScreenRoutine = ShowScoreScreen();
				StartCoroutine( scoreScreenRoutine );
			}
        }
        else
		{
			StartCoroutine( ExitPortalByDeath() );
		}
	}
	
	public void ExtraLifeUsed()
	{
		// Cancels the scheduled score screen once an extra life brings the player back.
		if (scoreScreenRoutine != null)
			StopCoroutine(scoreScreenRoutine);
	}
	
	IEnumerator ExitPortalByDeath()
	{
		Portal portal = Manager<LevelGeneratorManager>.Instance.Portal;
		Teleport(portal.transform.TransformPoint(portal.exit), portal.transform.rotation);
		
        Manager<LevelGeneratorManager>.Instance.ExitSpecial ();
		
		// The player is revived half a second after being moved to the portal exit.
		yield return new WaitForSeconds(0.5f);
		
		Revive ();
	}
	
	IEnumerator ShowScoreScreen()
	{
		// Waits 2.7 s, plus extraLifeTimer if batteries remain, then shows the score screen only
		// if the player is still dead.
		yield return new WaitForSeconds(2.7f);
		
		// EXTRALIFE -- IF YOU HAVE A BATTERY
		if(Manager<UserManager>.Instance.BatteriesInGame > 0)
			yield return new WaitForSeconds(extraLifeTimer);
		
		if(!Instance.Alive)
		{
			RenderCamFX.Instance.ScoreScreen();
			cameraBehaviour.GetComponent<Camera>().enabled = false;
			UIScreenDefinition.SCORE.ShowView ();
		}
	}
	
	/// <summary>
	/// Signed lateral offset from the path line on the road plane. With forward +z and normal +y, a
	/// player at +x gives a negative dot and so a positive distance; a player on the line gives 0.
	/// </summary>
	public float GetDistanceFromCenter()
	{
		Vector3 right = Vector3.Cross(pathForward, pathNormal).normalized;
		Vector3 projection = Math3D.PointPlaneProjection(pathProjection, pathForward + pathProjection, right + pathProjection, transform.position);
		right = Vector3.Cross(pathNormal, (transform.position - pathProjection).normalized);
		
		float result = Vector3.Dot(pathForward, right);
		
		if (result == 0)
			return 0f;
				
		if (result > 0)
			return -Math3D.PointLineDistance(pathProjection, pathProjection + pathForward, projection);
		else
			return Math3D.PointLineDistance(pathProjection, pathProjection + pathForward, projection);
	}
	
	private bool SafeFrameCheck()
	{
		// Before 100 units of distance, or without a camera, the player always counts as framed.
		if (cameraBehaviour == null || Manager<ScoreManager>.Instance.Distance < 100)
			return true;
		
		// Checks a point one unit above the player; with cameraVerticalSafeFrame 0.8 the accepted
		// viewport band is 0.2 to 0.8.
		Vector3 position = cameraBehaviour.camera.WorldToViewportPoint(transform.position + transform.up);

		if (position.y < 1 - cameraVerticalSafeFrame)
			return false;

		if (position.y > cameraVerticalSafeFrame)
			return false;
		
		return true;
	}
	
	private bool NearGround()
	{
		// Squared distance against the product of the road widths: the defaults 2.5 and 2.5 give
		// 6.25, i.e. within 2.5 units of the path projection.
		return (pathProjection - transform.position).sqrMagnitude 
		     < currentRoadWidthRight * currentRoadWidthLeft;
	}
	
	public Transform FindBone(string name)
	{
		if (Visual == null)
			return null;

		// Case-insensitive search of the active visual; the root itself is never matched.
		return FindBone(Visual.transform, name.ToLower());
	}
	
	/// <summary>
	/// Depth-first: each child is compared before its own subtree, so the first match in child
	/// order is returned.
	/// </summary>
	Transform FindBone(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name.ToLower() == name)
				return child;
			
			Transform result = FindBone(child, name);
			if (result != null)
				return result;
		}
		
		return null;
	}
	
	public void TouchGround(Collider ground)
	{
		if(OnTouchGround != null) 
			OnTouchGround(this, ground);
	}
	
	public void Revive()
	{
		if(OnRevive!= null) 
			OnRevive();

		machine.ForceSwitchState(new PlayerReviveState(machine, this));
		// Adds the revive duration on top of the normal invincibility to any time still remaining,
		// and grants a 15-second boost.
		MakeInvincible(invincibleTime + PlayerReviveState.timeToRevive);
		boostTimer = 15f;
	}
	
	public void MakeInvincible (float time)
	{
		// Adds to the remaining time rather than replacing it, so overlapping grants extend
		// invincibility.
		invincibleTimer += time;
	}
	
	public void ActivateBoost()
	{
		Manager<StatsManager>.Instance.Boosted();
		// Restarts rather than extends the boost, so a boost picked up mid-boost resets it to
		// boostTime.
		boostTimer = boostTime;
	}
}
