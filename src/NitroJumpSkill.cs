/*
 * Spawns a particle prefab at the player on start. On each entry into the jump state it replays
 * the particles and schedules an explosion at the player after explosionDelay, with zero push
 * range and force. hasJumped latches so this fires once per jump.
 */
using UnityEngine;

public class NitroJumpSkill : MonoBehaviour
{
	public GameObject prefab;
	public float explosionSize;
	public bool parentToPlayer;
	public float explosionDelay;
	private bool hasJumped;
	
	private void Start()
	{
		// Overwrites the prefab reference with the spawned instance, so later code moves and plays
		// that copy.
		prefab = (GameObject) Instantiate(prefab, Player.Instance.transform.position, Player.Instance.transform.rotation);
		if(parentToPlayer) prefab.transform.parent = Player.Instance.transform;
		hasJumped = false;
	}
	
	private void Update()
	{
		if(Player.Instance.Machine.CurrentState is PlayerJumpState && !hasJumped)
		{
			hasJumped = true;
			
			if(!parentToPlayer)
			{
				prefab.transform.position = Player.Instance.transform.position;
				prefab.transform.rotation = Player.Instance.transform.rotation;
			}
			prefab.GetComponent<ParticleSystem>().Play(true);
			
			Invoke("Explosion", explosionDelay);
		}
		else if(!(Player.Instance.Machine.CurrentState is PlayerJumpState))
		{
			hasJumped = false;
		}
	}
	
	private void Explosion()
	{
		GPI.Explode(Player.Instance, Player.Instance.transform.position, explosionSize, 0, 0);
	}
}
