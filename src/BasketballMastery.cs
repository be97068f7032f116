/*
 * On start, sets the player's ball bag projectile scale to increaseFactor.
 */
using UnityEngine;

public class BasketballMastery : MonoBehaviour
{
	public float increaseFactor = 2.0f;

	void Start() 
	{
		Player.Instance.BallBag.ProjectileScale = increaseFactor;
	}
}
