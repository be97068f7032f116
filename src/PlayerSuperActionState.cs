/*
 * Plays a super move: on entry it slows time by an amount tied to run speed, crossfades to the
 * animation for the action's type, sets a per-type timer, picks a random camera and spawns a
 * projectile. Each Update counts the timer down, restores the time scale near the end, and lerps
 * the player from where they stood to the action's target. When the timer drops below zero the
 * machine switches to the fall state. Destructor then reports the action to stats, returns the
 * camera and unspawns the projectile.
 */
using UnityEngine;

/// <summary>
/// Moves the player around then starts the super action
/// </summary>
public class PlayerSuperActionState : PlayerState
{
    /// <summary>
    /// Starting values of timer for each action type; the state ends once timer drops below zero.
    /// </summary>
    const float DUNK_TIME        = 1.3f;
    const float KICK_TIME        = 1.15f;
    const float TOUCH_TIME       = 1.15f;
    const float FRISBEE_TIME     = 1.21f;
    /// <summary>
    /// Length of the timer window over which UpdatePosition moves the player; see the trace there.
    /// </summary>
    const float DUNK_REACH       = 1f;
    /// <summary>
    /// Used both as the time-scale blend duration and as the realTimer period.
    /// </summary>
    const float TIME             = 0.2f;
    /// <summary>
    /// Base time scale during a super action; Constructor raises it by up to half again with run
    /// speed.
    /// </summary>
    const float SCALE            = 0.4f;
    private SuperAction  action;
    private SuperActionType type;
    private Vector3      targetPosition;
    private Quaternion   targetRotation;
    private Vector3      originPosition;
    private Quaternion   originRotation;
    private float        realTimer;
    private float        timer;
    private float        startTimer;
    private float        previousRealTime;
    private float        originalScale;
    
    /// <summary>
    /// Super action holds the type which will control what is mixed in and what target position to move towards
    /// </summary>
    public PlayerSuperActionState(StateMachine machine, Player player, SuperAction action)
        : base(machine, player)
    {
        this.action = action;
        this.type = action.type;
        // The target is stored in the action's local space, so it is converted to world space once
        // here.
        this.targetPosition = action.transform.TransformPoint(action.target);
        // Turns the player 270 degrees about Y from the action's own rotation.
        this.targetRotation = action.transform.rotation * Quaternion.Euler(0, 270, 0);
    }
    public override bool CanShot
    {
        get { return false; }
    }
    public override bool AirCamera
    {
        get { return false; }
    }
    public override void Constructor()
    {
        // Use realtime to avoid issues with super action -> trampoline transition
        // where both will attempt target timescale
        this.realTimer = TIME;
        this.previousRealTime = Time.realtimeSinceStartup;
        // The scale in effect on entry, which is restored at the end if the player is
        // transforming.
        this.originalScale = Time.timeScale;

        // Speed scaling is used to provide faster playthroughs through many
        // trampoline superaction sequences but retaining the skill element
        float speedScale = SCALE + SCALE * (Player.Instance.CurrentSpeed / Player.Instance.Stat.maxRunSpeed) * 0.5f;
        TimeManager.SetTarget(speedScale, TIME);
        Player.Instance.isSuperActioning = true;

        // All super actions use the same code with different animations
        if (this.type == SuperActionType.Dunk)
        {
            player.Animator.CrossFade("SuperDunk", 0.05f);
            this.timer = DUNK_TIME;
        }
        else if (this.type == SuperActionType.Kick)
        {
            player.Animator.CrossFade("SuperKick", 0.05f);
            this.timer = KICK_TIME;
        }
        else if (this.type == SuperActionType.TouchDown)
        {
            player.Animator.CrossFade("SuperTouchDown", 0.05f);
            this.timer = TOUCH_TIME;
        }
        else if (this.type == SuperActionType.Frisbee)
        {
            player.Animator.CrossFade("SuperFrisbee", 0.05f);
            this.timer = FRISBEE_TIME;
        }

        // Record timer/position/rotation to be used for lerping
        this.startTimer = this.timer;
        this.originPosition = player.transform.position;
        this.originRotation = player.transform.rotation;
        
        // Transition to appropriate camera
        if (action.cameras.Length > 0)
        {
            // Range with int arguments excludes the upper bound, so every index is valid.
            int cameraIndex = UnityEngine.Random.Range(0, action.cameras.Length);            
            player.cameraBehaviour.Transition(action.cameras[cameraIndex], 0.5f);
        }

        // Every superaction spawns a projectile
        this.SpawnProjectile();
    }
    public override void Update()
    {
        // timer runs on fixed game steps, while realTimer uses wall-clock time so the slowed time
        // scale does not stretch it.
        timer -= Time.fixedDeltaTime;
        realTimer -= Time.realtimeSinceStartup - this.previousRealTime;
        this.previousRealTime = Time.realtimeSinceStartup;

        // The time scale is restored only when the animation is within TIME of its end and the
        // real-time delay has also run out.
        if (this.timer <= TIME && this.realTimer < 0f)
        {
            this.realTimer = TIME;

            // A super action may be started while the player is transforming
            if (Player.Instance.isTransforming)
            {
                TimeManager.SetTarget(this.originalScale, TIME);
            }
            else
            {
                TimeManager.SetTarget(1f, TIME);
            }
            Player.Instance.isSuperActioning = false;
        }

        // Rotate/move towards target 
        UpdatePosition();

        // Switch to fall state when timer expires to take our gravity
        if (this.timer < 0)
        {
            this.Machine.SwitchState(new PlayerFallState(this.Machine, this.player));
        }
    }
    public override void Destructor()
    {
        // Report the super action to the stats
        Manager<StatsManager>.Instance.SuperActioned();


        // Transition back
        if (action.cameras.Length > 0)
        {
            player.cameraBehaviour.TransitionToPrevious(0.5f);                  
        }


        // Projectiles are single use
        this.UnspawnProjectile();
    }
    private void UpdatePosition()
    {
        // Use tweak scale time to ensure we reach the target at the end of the animation
        float t = Mathf.Clamp((this.timer - (this.startTimer - DUNK_REACH)) / DUNK_REACH, 0, 1);

        // With this Lerp argument order the origin is at t = 1 and the target is at t = 0.
        player.transform.position = Vector3.Lerp(this.targetPosition, this.originPosition, t);
        player.transform.rotation = Quaternion.Slerp(this.targetRotation, this.originRotation, t);
    }
}
