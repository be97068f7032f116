/*
 * Responds to named intro cues by playing sounds on the player through AudioManager. Several of
 * the handlers have empty bodies.
 */
using UnityEngine;

public class IntroSoundSystem : MonoBehaviour
{

	public void CatchWithHands()
	{
	}
	
	public void ComicSlip()
	{	
	}
	
	public void Dribble()
	{
		// The ball sound is played from the PropsA bone rather than the player root.
		AudioManager.Play ("BallBounce", Player.Instance.FindBone ("PropsA").transform);
	}
	
	public void Landing()
	{
	}
	
	public void Net()
	{
	}

	public void NetMetal()
	{
		AudioManager.Play ("Char_Ball_Kick", Player.Instance.transform);
	}

	public void Nothin()
	{
		
	}
	
	public void Panic()
	{
		// Panic plays two clips together.
		AudioManager.Play ("Jump", Player.Instance.transform);
		AudioManager.Play ("Nothin", Player.Instance.transform);
	}
	
	public void StepLeft()
	{
		AudioManager.Play ("FootStep", Player.Instance.transform);
	}
	
	public void StepRight()
	{
		AudioManager.Play ("FootStep", Player.Instance.transform);
	}
	
	public void Throw()
	{
	}
}
