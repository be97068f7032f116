/*
 * Makes balls explode on collision. On each ball bag OnInit, Explode is subscribed to every ball's
 * EventRouter collision event; Explode runs GPI.Explode at the sender's position and spawns FX
 * there. OnDestroy unsubscribes from the bag and from each remaining ball.
 */
using UnityEngine;
using EvveRen;

[AdvancedInspector]
public class SoccerMastery : MonoBehaviour
{
	[Inspect]
	public float damageRange = 2;
	[Inspect]
	public float pushRange = 4;
	[Inspect]
	public float pushForce = 500;
	[Inspect]
	public GameObject FX;
	
	private void Start()
	{
		Player.Instance.BallBag.OnInit += AddEvent;
	}
	
	private void AddEvent()
	{
		foreach(Projectile ball in Player.Instance.BallBag.Balls)
		{
			var eventRouter = ball.gameObject.GetComponent<EventRouter>();
			eventRouter.CollisionEntered += Explode;
		}
	}
	
	private void Explode(object sender, Collision collision)
	{
		MonoBehaviour projectile = sender as MonoBehaviour;
		if(sender == null) return;
		
		GPI.Explode(projectile, projectile.transform.position, damageRange, pushRange, pushForce);
		if(FX != null) Instantiate(FX, projectile.transform.position, projectile.transform.rotation);
	}
	
	private void OnDestroy()
	{
		Player.Instance.BallBag.OnInit -= AddEvent;
		foreach(Projectile ball in Player.Instance.BallBag.Balls)
		{
			// Balls already destroyed, or whose objects are, are skipped before their routers are
			// looked up.
			if(ball == null || ball.gameObject == null) continue;
			var eventRouter = ball.gameObject.GetComponent<EventRouter>();
			eventRouter.CollisionEntered -= Explode;
		}
	}
}
