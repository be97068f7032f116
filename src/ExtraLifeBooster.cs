/*
 * Follows the player along the path each frame and, when the player dies with batteries in game
 * and no revive shown yet, offers a revive through the HUD. Use spends a battery, revives the
 * player, plays the sound and an explosion around them, and stops listening for extra-life
 * updates. Until then each inventory extra-life update adds one to the stored quantity.
 */
using UnityEngine;
using UnitySQL;

public class ExtraLifeBooster : Booster<ExtraLifeBooster> 
{
	public float explosionSize;
	public AudioItem soundExtraLife;
	public static bool extraLifeUsed = false;
	private bool behaviorActive;


	private StateMachine machine { get { return Player.Instance.Machine; } }

	private void Awake()
	{
		InventoryManager.OnExtraLifeUpdated += HandleOnExtraLifeUpdated;
	}

	private void OnDestroy()
	{
		InventoryManager.OnExtraLifeUpdated -= HandleOnExtraLifeUpdated;
	}

	void Start () 
	{
		behaviorActive = false;
	}
	
	void Update () 
	{
		// Places the parent at the player's path projection, offset sideways by their distance
		// from center, with its up along the path normal.
		this.transform.parent.position = Player.Instance.pathProjection;
		this.transform.parent.position += this.transform.parent.right * Player.Instance.GetDistanceFromCenter();
		this.transform.parent.up = Player.Instance.pathNormal;

		// With infinite revive on, a living player clears behaviorActive, the flag that holds back
		// another prompt.
		if (Player.Instance.Alive && Manager<GameManager>.Instance.infiniteRevive)
		{
			behaviorActive = false;
		}

		if (Player.Instance.Alive == false && Manager<UserManager>.Instance.BatteriesInGame > 0 && behaviorActive == false && IngameHudScreen.Instance != null && !IngameHudScreen.Instance.hasRevivedOnce)
		{
			Player.Instance.extraLifeTimer = 3.0f;
			IngameHudScreen.Instance.showRevive(this);
			behaviorActive = true;

			extraLifeUsed = true;
			IngameHudScreen.Instance.hasRevivedOnce = true;

		}
	}

	void HandleOnExtraLifeUpdated ()
	{
		Data.currentState.quantity += 1;
	}

	public override void Use()
	{
		Manager<UserManager>.Instance.BatteriesInGame--;
		Player.Instance.ExtraLifeUsed();
		Manager<InventoryManager>.Instance.SaveStates();
		Player.Instance.Revive();
		Player.Instance.Animator.CrossFade("Run",0.2f, 0);
		if(soundExtraLife)
		{
			AudioManager.Play(soundExtraLife, Player.Instance.transform.position);
		}
		GPI.Explode(null, Player.Instance.transform.position, explosionSize, 0, 0);
		InventoryManager.OnExtraLifeUpdated -= HandleOnExtraLifeUpdated;
	}
}
