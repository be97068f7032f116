/*
 * Collectible star that plays an idle sound until a Player collects it, then plays its effects and
 * animation, flies above the player and follows it, and is destroyed two seconds later.
 */
using UnityEngine;

[AdvancedInspector]
public class Star : Collectable 
{
	const float REACH = 0.5f;
	const float LIVE = 2f;
	
	[Inspect]
	public GameObject collectFX;
	
	[Inspect]
	public AudioItem soundCollect;
	
	[Inspect]
	public AnimationClip collect;
	
	float time = 0f;
	Vector3 origin;
	
	AudioObject idleSound;
	
	void Start()
	{
		idleSound = AudioManager.Play("GPI_Star_Idle", transform);
	}
	
	void FixedUpdate()
	{
		if (!collected)
		{
			return;
		}
		
		// Inside FixedUpdate, Time.deltaTime gives the fixed step, so time counts seconds since
		// collection.
		time += Time.deltaTime;
		
		Vector3 pos;
		
		if (time <= REACH)
		{
			// t runs from 0 to 1 over REACH; at time 0.25, t is 0.5, halfway along the slerp
			// toward a target three units above the player, recomputed each step.
			float t = time / REACH;
			
			Vector3 result = Player.Instance.transform.position + (Player.Instance.transform.up * 3);
			
			pos = Vector3.Slerp(origin, result, t);
		}
		else
		{
			pos = (Player.Instance.transform.position + (Player.Instance.transform.up * 3));
		}
		
		transform.position = pos;
	}
	
	public override void Collect(object sender)
	{
		if ((sender is Player) && !collected)
		{
			collected=true;
			
			origin = transform.position;
			
			GetComponentInChildren<Animation>().Play("StarCollect");
			
			if (idleSound != null)
			{
				idleSound.Stop ();
			}
			
			if (collectFX)
			{
				Instantiate(collectFX, transform.position, transform.rotation);
			}
			
			if (LightFX.lightFX)
			{
				LightFX.lightFX.flash(transform, Vector3.zero, 4, Color.yellow, 5f, 0.2f);
			}
			
			if (soundCollect)
			{
				AudioManager.Play(soundCollect, transform);
			}
			
			Invoke ("DoDestroy", LIVE);
		}
	}
	
	void DoDestroy()
	{
		Destroy (gameObject);
	}
}
