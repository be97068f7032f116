/*
 * On each player shot, unless already repeating, sets Shooting, calls the ball bag's
 * lowerRateOfFire with the full repeat span, then fires repeatTime extra shots rateOfFire apart.
 */
using UnityEngine;

public class FootballMastery : MonoBehaviour
{
	public float rateOfFire = 0.5f;
	public int repeatTime = 2;

	void Start()
	{
		Player.Instance.OnShot += RepeatShooting;
	}

	void OnDestroy()
	{
		Player.Instance.OnShot -= RepeatShooting;
	}

	public void RepeatShooting()
	{
		if(Player.Instance.Shooting == true)
		{
			return;
		}

		Player.Instance.Shooting = true;
		Player.Instance.BallBag.lowerRateOfFire(rateOfFire * repeatTime, 0.0f);

		for(int i = 0; i < repeatTime; i++)
		{
			// With rateOfFire 0.5 and repeatTime 2, shots fire at 0.5 and 1.0 seconds and Shooting
			// clears at 1.0.
			Invoke("Shot", rateOfFire * (i + 1));
		}

		Invoke("ResetPlayerShooting", rateOfFire * repeatTime);
	}

	private void Shot()
	{
		Player.Instance.Shot();
	}

	private void ResetPlayerShooting()
	{
		Player.Instance.Shooting = false;
	}
}
