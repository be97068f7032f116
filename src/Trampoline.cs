/*
 * A launch pad that starts a road-following jump or a free trampoline jump for a player using its
 * impulse, speed and gravity. It also plays an optional animation, pooled effect, light flash and
 * sound. Its gizmo previews the free arc.
 */
using UnityEngine;

public class Trampoline : GPI
{

	public float impulse = 12f;
	public float speed = 12f;
	public float gravity  = 20f;

	public float gizmoLength = 10;
	
	public bool followRoad;

	public GameObject jumpFX;

	public AudioItem soundJump;

	public Animation animationTarget;
	
	void OnDrawGizmos()
	{
		// With gizmoLength 10, the step is 0.1 s and 30 segments are drawn, so the gizmo shows 3 s
		// of flight. Velocity is updated before position in each step.
		float time = 1 / gizmoLength;
		Gizmos.color = Color.cyan;
		var prevPosition = gameObject.transform.position;
		var velocity = gameObject.transform.forward * impulse + -gameObject.transform.up * speed;
		for (int i = 0; i < gizmoLength * 3; i++)
		{
			velocity += new Vector3(0, -gravity, 0) * time;
			var position = prevPosition + velocity * time;
			Gizmos.DrawLine(prevPosition, position);
			prevPosition = position;
		}
	}

	public override void Use(object sender)
	{
		// Senders that are not a Player are ignored.
		if (sender is Player)
		{
			Player p = sender as Player;

			if (followRoad)
				p.Jump(impulse, speed, gravity);
			else
				p.TrampolineJump(impulse, speed, gravity);

			if (animationTarget != null)
			{
				animationTarget.Play();
			}
			
			if (jumpFX != null)
			{
				ObjectPoolController.Instantiate(jumpFX, transform.position, transform.rotation);
			}
			if (LightFX.lightFX)
			{
				LightFX.lightFX.flash(transform, Vector3.up * 2, 4, Color.red, 2, 0.2f);
			}

			if (soundJump)
			{
				AudioManager.Play(soundJump, transform.position);
			}
		}
	}
}
