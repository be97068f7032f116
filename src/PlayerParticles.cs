/*
 * Spawns effect prefabs at the player's position. Each effect has its own Use flag, so any of them
 * can be switched off on its own. Most effects are rotated -90 degrees about x and left standing
 * in the world. The hit and power jump effects are parented to the player, so they follow it as it
 * moves.
 */
using UnityEngine;

public class PlayerParticles : MonoBehaviour 
{		
	public bool UseJumpFX = false;
	public	GameObject JumpFX;
	
	public bool UseHopFX = false;
	public	GameObject HopFX;	
	
	public bool UseLandFX = false;
	public	GameObject LandFX;
	
	public bool UseHitFX = false;
	public	GameObject HitFX;

	public bool UseGroundSlamFX = false;
	public	GameObject GroundSlamFX;

	public bool UsePowerJumpFX = false;
	public	GameObject PowerJumpFX;
			
	void Start () 
	{
	}
	
	public void EmitJump()
	{
		if (UseJumpFX)
			Instantiate(JumpFX, transform.position, Quaternion.Euler(-90,0,0));
	}
	/// <summary>
	/// The hop effect is turned +90 degrees about x, the opposite of the others.
	/// </summary>
	public void EmitDBLJump()
	{
		if (UseHopFX)
			Instantiate(HopFX, transform.position, Quaternion.Euler(90,0,0));
	}	
	
	public void EmitLanding()
	{
		if (UseLandFX)
			Instantiate(LandFX, transform.position, Quaternion.Euler(-90,0,0));
	}
	
	public void EmitHit()
	{
		if (UseHitFX)
		{
			// The instance is cast to GameObject so that it can be parented to the player.
			GameObject newHitFX = Instantiate(HitFX, transform.position, Quaternion.Euler(-90,0,0)) as GameObject;
			newHitFX.transform.parent = transform;
		}
	}

	public void EmitGroundSlam()
	{
		if (UseGroundSlamFX)
			Instantiate(GroundSlamFX, transform.position, Quaternion.Euler(-90,0,0));
	}

	public void EmitPowerJump()
	{
		if (UsePowerJumpFX)
		{
			GameObject newPowerJumpFX = Instantiate(PowerJumpFX, transform.position, Quaternion.Euler(-90,0,0)) as GameObject;
			newPowerJumpFX.transform.parent = transform;
		}
	}
}
