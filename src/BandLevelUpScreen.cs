/*
 * Level-up prompt that sends the band battery count to the movie as its percent on init; OK closes
 * it, then shows the score-screen button at player level 25, otherwise plays the experience
 * animation.
 */
using UnityEngine;
using Scaleform;


public class BandLevelUpScreen : BSFScreen {

    public override void OnInit( Value _movie, int _instanceId )
    {
        base.OnInit(_movie, _instanceId);
         
        movie.Invoke("SetPercent", Manager<UserManager>.Instance.BatteriesInBand);
    }
	
	public void OkButtonClicked()
	{
	    Close();
        
        if(Manager<PlayerLevelManager>.Instance.PlayerLevel==25)
        {
            ScoreScreen.Instance.ShowButton();
        }
        else
            ScoreManager.AddExperienceAnimation();
        AudioManager.Play("MenuForward");
	}
}
