/*
 * Ballistic power jump. The constructor's forward and speed form a velocity that gravity bends
 * each fixed step, and the body is pitched to follow it. After a control delay the player can
 * steer sideways, with a linearly ramped factor. After GROUND_DELAY seconds, a raycast along the
 * player's up axis looks for a landing surface; a close hit snaps onto it and switches to running.
 * Destructor resets the visual and plays the slam effect, and stops the comet effect only when the
 * next state is a ground state.
 */
using UnityEngine;

public class PlayerPowerJumpState : PlayerAirState
{	

	Vector3 gravity;
	Vector3 velocity;
	float timer;
	float controlTimer;
    /// <summary>
    /// Zero until the first Update records a position, so no rotation is applied on the first step.
    /// </summary>
    Vector3 previous = Vector3.zero;

    const float GROUND_DELAY = 0.5f;

	public PlayerPowerJumpState(StateMachine machine, Player player, Vector3 forward, float speed, Vector3 gravity)
        : base(machine, player)
	{
		this.gravity = gravity;
        this.velocity = (forward) * (speed);
	}

    public override bool InPower
    {
        get { return true; }
    }

	public override bool CanShot
	{
		get { return false; }
	}

	public override bool CanPowerUp
	{
		get { return false; }
	}

    public override void Constructor()
    {
        base.Constructor();

        timer = 0f;
        controlTimer = 0f;

        player.Visual.GetComponent<FxAnimation_Trigger>().StartCometFx();
        AudioManager.Play("GPI_PowerJump_Activate", player.transform);
        AudioManager.Play("GPI_PowerJump_Comet", player.transform);

        player.Animator.SetTrigger("PowerJump");

        Manager<StatsManager>.Instance.Cometed();

	}

	public override void Update()
	{
        if (previous != Vector3.zero)
        {

            Vector3 forward = velocity.normalized;
            Vector3 up = Vector3.Cross(player.transform.right, forward);
            // LookRotation(up, forward) points the body's up axis along the velocity.
            player.rigidbody.MoveRotation(Quaternion.LookRotation(up, forward));
        }

        velocity += gravity * Time.fixedDeltaTime;

        Vector3 test = velocity * Time.fixedDeltaTime;

        // Test player input trajectory. 
        controlTimer += Time.fixedDeltaTime;
        if (controlTimer > player.powerJumpControlDelay)
        {
            // Example: delay 0.5 and controlTimer 0.75 give a factor of 0.5, reaching 1 at 1.0.
            float factor = Mathf.Clamp(controlTimer - player.powerJumpControlDelay, 0f, player.powerJumpControlDelay);
            factor /= player.powerJumpControlDelay;

            float offset = EvaluateMove(false);
            test +=  factor * player.transform.right * (offset * player.Stat.airControl);
        }

        player.rigidbody.MovePosition(player.transform.position + test);

        previous = player.transform.position;

        // timer advances only until it passes GROUND_DELAY; after that, landing is tested every
        // step.
        if (timer > GROUND_DELAY)
        {
            // Since up follows the velocity, this casts from two units ahead in the flight
            // direction.
            Ray ray = new Ray(player.transform.position + player.transform.up * 2f, player.transform.up);
            RaycastHit raycastHit;

            if (Physics.Raycast(ray, out raycastHit, 25f, player.rayMask))
            {
                // sqrMagnitude is compared with groundDistanceMin as is, so the threshold acts on
                // squared distance.
                if ((ray.origin - raycastHit.point).sqrMagnitude <= player.groundDistanceMin)
                {

                    player.rigidbody.MoveRotation(Quaternion.LookRotation(player.pathForward, raycastHit.normal));
                    player.rigidbody.MovePosition(raycastHit.point);

                    Machine.SwitchState(new PlayerRunState(Machine, player));
                    AudioManager.Stop("GPI_PowerJump_Comet");
                }
            }
        }
        else
        {
            timer += Time.fixedDeltaTime;
        }

	}

	public override void Destructor()
	{
		base.Destructor();

        player.ResetVisual();

        SlamEffect();

        // When another air state follows, the comet effect keeps running.
        if (Machine.NextState is PlayerGroundState)
        {
            player.Visual.GetComponent<FxAnimation_Trigger>().StopCometFx();
        }

	}

}
