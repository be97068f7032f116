/*
 * Pools projectile instances and fires them under a rate limit. InitBag reads the Projectile on
 * the assigned prefab, and the Spawn coroutine creates cacheSize copies, one per frame, then
 * raises OnInit. Each shoot method checks canShoot, clears it, shows a free ball at its holder and
 * schedules ResetCanShoot after the projectile's rateOfFire. The ball is then fired either
 * immediately or after animationDelay through Invoke. The delayed shots read targetable, shooter,
 * hitTrans and ballIndex as stored by the call that scheduled them.
 */
using UnityEngine;
using System.Collections;

[AdvancedInspector]
public class ProjectileBag : MonoBehaviour
{
    public event GenericEventHandler OnInit;

	[Inspect]
	public GameObject projectilePrefab;
    [Inspect]
    public GameObject projectileHighResPrefab;

	private int cacheSize = 10;
	/// <summary>
	/// Empty rather than null, so Balls can be read before InitBag.
	/// </summary>
	private Projectile[] balls = new Projectile[0];
	[Inspect]
	public float animationDelay = 0.35f;
	private bool canShoot = true;
	[Inspect]
	public Vector3 ballPositionInParent = Vector3.zero;
	private int ballIndex;
	private float temporaryRate;
	private Transform hitTrans;
	private Targetable targetable;
	private Transform shooter;
    private Vector3 targetPos;
	private Projectile projectile;
    private float projectileScale = 1f;

    public float ProjectileScale
    {
        set{
            this.projectileScale = value;
        }
        get{
            return this.projectileScale;
        }
    }

	/// <summary>
	/// Returns the component cached by InitBag, or reads it from the prefab if none has been cached
	/// yet; returns null when no prefab is assigned.
	/// </summary>
	public Projectile Projectile{
        get{
            if(this.projectilePrefab == null)
                return null;

            if(this.projectile != null){
                return this.projectile;
            }

            return this.projectilePrefab.GetComponent<Projectile>();
        }
	}

    /// <summary>
    /// If the bag can be fired or has a delay
    /// </summary>
    public bool CanShoot
    {
        get { return this.canShoot; }
    }

    /// <summary>
    /// All balls cached in this bag
    /// </summary>
    public Projectile[] Balls
    {
        get{ return this.balls; }
        set{ this.balls = value; }
    }

	public void InitBag(Transform parent)
	{
        // Each early return leaves the existing balls array untouched.
        if(this.projectilePrefab == null){
            this.projectile = null;
            return;
        }

		this.projectile = this.projectilePrefab.GetComponent<Projectile>();

        if (this.projectile == null)
        {
            return;
        }

        if (parent == null)
        {
            return;
        }

		// Reset the cache if we need to
		this.balls = new Projectile[this.cacheSize];

		// Spawn them all over time so we dont lag on startup
		StartCoroutine(Spawn(parent));
	}

	// Spawn all the balls so we don't lag when we play
	IEnumerator Spawn(Transform parent)
	{
        for (var i = 0; i < this.cacheSize; i++)
        {
            this.balls[i] = ((GameObject)Object.Instantiate(this.projectilePrefab)).GetComponent<Projectile>();

            this.balls[i].transform.position = this.gameObject.transform.position;
            this.balls[i].SetParent(parent);
            // The scale is read per ball as it spawns, so a ProjectileScale set mid-spawn affects
            // only later balls.
            this.balls[i].transform.localScale = new Vector3(this.projectileScale, this.projectileScale, this.projectileScale);

            // Yielding null spreads the ten instantiations over ten frames.
            yield return null;
        }

        // Raised once all cacheSize balls exist.
        if (this.OnInit != null)
        {
            this.OnInit();
        }
	}

    /// <summary>
    /// Gets the system type of the projectile.
    /// </summary>
    /// <returns>The projectile type.</returns>
    public System.Type GetProjectileType()
    { 
        if(this.Projectile == null){
            return null;
        }

        return this.Projectile.GetType();
    }

	// Get the first ball available
	protected void GetBall()
	{
		// First we check in all our cached balls
		for (var i = 0; i < this.cacheSize; i++)
		{
			// Inactive means hidden and so free; if every ball is active, ballIndex keeps its
			// previous value and that ball is reused.
			if (!this.balls[i].gameObject.activeSelf)
			{
				ballIndex = i;
				return;
			}
		}
    }

    /// <summary>
    /// Sets the targetable which will be fired at. Do not use this if you want to fire in a arbitrary direction
    /// </summary>
    /// <param name="targetable">Targetable.</param>
    public void Shoot(Targetable targetable)
    {
        if (this.canShoot)
        {
            // Stored for ShootAfterAnim, which reads and clears it after the delay.
            this.targetable = targetable;
            this.canShoot = false;
            this.ShowNewBall();
            this.Invoke("ShootAfterAnim", this.animationDelay);
        }
    }
		
    /// <summary>
    /// Fires the projectile at the target if the can be fired. This can be used externally for special weapons
    /// </summary>
    /// <param name="target">Target.</param>
    public void ShootFromPosition(Transform transform)
    {
        if(this.canShoot)
        {   
            // We cache the target for when we are actually shooting after the delay, as we need to do a raycast first
            this.shooter = transform;
            this.canShoot = false;
            this.ShowNewBall();
            this.Invoke("ShootAfterAnimFromRaycast", this.animationDelay);
        }
    }

	// We shoot at the target , this should be called from the Super Projectile
	public void ShootFromRaycast(RaycastHit target)
	{
		// If we can shoot allow the a new ball to be scheduled for shooting
		if(this.canShoot)
		{   
            this.hitTrans = target.transform;
            this.targetPos = target.point;
            // Only hits more than 2 units ahead of the player along world z are fired at; other
            // hits leave canShoot set and schedule nothing.
            if (this.targetPos.z > Player.Instance.transform.position.z + 2)
            {
                this.canShoot = false;
                this.ShowNewBall();
                this.Invoke("ShootAfterAnimFromRaycast", this.animationDelay);
            }
		}
	}

    /// <summary>
    /// Fires the projectile at the target straight away
    /// </summary>
    /// <param name="target">Target.</param>
    public void ShootAtPosition(Vector3 target)
    {
        if (this.canShoot)
        {
            this.shooter = this.transform;
            this.canShoot = false;
            this.ShowNewBall();
            // Fired at once, with no animation delay.
            this.balls[ballIndex].Shoot(target);
        }
    }

	// Shoot on the other end at super high speeds , towards targets
	public void ShootAfterAnim()
	{
        if(this.targetable){
            
            // A local z above zero means the target is in front of the player; otherwise the ball
            // goes to the point one unit ahead.
            Vector3 pos = Player.Instance.transform.InverseTransformPoint(targetable.Target);
            if(pos.z > 0){
                this.balls[ballIndex].Shoot(targetable.Target);
            }else{
                this.balls[ballIndex].Shoot(Player.Instance.transform.TransformPoint(Vector3.forward));
            }
        }else{
            this.balls[ballIndex].Shoot(Player.Instance.transform.TransformPoint(Vector3.forward));
        }
        this.targetable = null;
	}

	// Shoot on the other end at super high speeds
	public void ShootAfterAnimFromRaycast()
	{
		// Converts the projectile's angle from degrees to radians.
		float radians = 0.017453292f * this.projectile.angle;

		// If the raycast hit something shoot torwards it
		if (this.hitTrans && this.hitTrans.tag == "GPI")
		{
            Targetable targetableObject = this.hitTrans.GetComponent<Targetable>();
            if(targetableObject != null){
                this.balls[this.ballIndex].Shoot(targetableObject.Target);
            }
            else{
                this.balls[this.ballIndex].Shoot(this.shooter.position + 10*((Mathf.Abs(Mathf.Cos(radians)) * this.shooter.forward) + (Mathf.Abs(Mathf.Sin(radians))* this.shooter.up)).normalized);
            }
		}
		else
		{
			// The fallback aims 10 units from the shooter along forward tilted up by angle: at 30
			// degrees that is 8.66 forward and 5 up.
			this.balls[this.ballIndex].Shoot(this.shooter.position + 10*((Mathf.Abs(Mathf.Cos(radians)) * this.shooter.forward) + (Mathf.Abs(Mathf.Sin(radians))* this.shooter.up)).normalized);
		}
		// Cleared so a later shot does not reuse this hit.
		this.hitTrans = null;
	}

	void ShowNewBall()
	{
        if(this.projectile == null){
            return;
        }
		// rateOfFire is a cooldown in seconds that starts when the shot is requested, not when the
		// ball leaves.
		Invoke("ResetCanShoot", this.projectile.rateOfFire);

		// Get a new ball and shoot it
		GetBall();
		this.balls[ballIndex].Show(this.ballPositionInParent);
	}

	void ResetCanShoot()
	{
		this.canShoot = true;
	}

	// This should be used when you need to lower the rate of fire temporarily, after firing and before restoring the once
	// don't shoot again and don't use in normal state
	// it resets after a few seconds
	public void lowerRateOfFire(float timeToReset, float rate){
		// this.projectile is the prefab's component, so the new rate applies to later shots until
		// the reset; canShoot is reopened at once so a shot can follow immediately.
		if (!IsInvoking("resetRateOfFire"))
			this.temporaryRate = this.projectile.rateOfFire;
		this.projectile.rateOfFire = rate;
		this.canShoot = true;
		Invoke("resetRateOfFire", timeToReset);
	}

	private void resetRateOfFire(){
		// Restores the rate that lowerRateOfFire saved in temporaryRate.
		this.projectile.rateOfFire = this.temporaryRate;
	}
}
