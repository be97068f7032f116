/*
 * Keeps its collider disabled except after each player revive, when it enables it for the player's
 * invincibleTime plus PlayerReviveState.timeToRevive seconds, counted down in Update.
 */
using UnityEngine;

public class ReviveGround : MonoBehaviour
{
    private Collider ground;

    private float timer;

	void Start()
	{
		ground = GetComponent(typeof(Collider)) as Collider;
		ground.enabled = false;
		Player.Instance.OnRevive += Revive;
    }

    void Update()
    {
		if(timer > 0.0f)
		{
			timer -= Time.deltaTime;
			
			if(timer <= 0.0f)
			{
				ground.enabled = false;
			}
		}
    }

	void Revive()
	{
		ground.enabled = true;
		timer = Player.Instance.invincibleTime + PlayerReviveState.timeToRevive;
	}

	void OnDestroy()
	{
		if(Player.Instance != null)
		{
			Player.Instance.OnRevive -= Revive;
		}
	}
}
