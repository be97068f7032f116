/*
 * Ground state that plays the power-down animation for LENGTH seconds with shooting disabled, then
 * returns to running.
 */
using UnityEngine;

public class PlayerPowerDownState : PlayerGroundState
{

	const float LENGTH = 4f;
	float timer;

	public PlayerPowerDownState(StateMachine machine, Player player) : base(machine, player) { }

	public override bool CanShot
	{
		get { return false; }
	}

	public override void Constructor()
	{
		base.Constructor();

        player.Animator.SetTrigger("PowerDown");
	}

	public override void Update()
	{
		timer += Time.fixedDeltaTime;

		if (timer >= LENGTH)
		{
			Machine.SwitchState( new PlayerRunState(Machine, player));
		}
	}

	public override void Destructor()
    {
        // Set in Destructor, so StatIndex drops to 0 whenever this state is left, not only on
        // timeout.
        player.StatIndex = 0;

        base.Destructor();
    }

}
