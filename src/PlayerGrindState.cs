/*
 * Carries the player along a Path at grindSpeed, starting from the projection of its entry
 * position. Each step sets position and rotation from the path, and the state returns to running
 * at the end; the Grinding flag stays set for the state's lifetime.
 */
using UnityEngine;

public class PlayerGrindState : PlayerGroundState
{
	private Path path;
	private float distance;
	private float total;
	
	public PlayerGrindState(StateMachine machine, Player player, Path path)
	: base( machine, player )
	{
		this.path = path;
	}
	
	public override void Constructor()
	{
		path.Project(player.transform.position, out distance);
		total = path.TotalLength;
		player.Animator.SetBool("Grinding", true);
	}
	
	public override void Update()
	{
		distance += player.Stat.grindSpeed * Time.fixedDeltaTime;
		EvaluateJump();
		if(distance >= total)
			Machine.SwitchState( new PlayerRunState( Machine, player ) );
		else
		{
			player.transform.position = path.GetPosition(distance);
			Vector3 forward = path.GetTangeant(distance);
			// The up vector is sampled by the 0–1 fraction distance/total, while position and
			// tangent use the raw distance.
			player.transform.rotation = Quaternion.LookRotation(forward, path.GetDirection(distance/ total));
		}
	}
	
	public override void Destructor()
	{
		player.Animator.SetBool("Grinding", false);
	}
}
