/*
 * Full-screen Scaleform overlay that shows a "great" label; Instance points to the last
 * constructed screen.
 */
using UnityEngine;
using Scaleform;

public class FeedbackScreen : BSFScreen 
{
    public FeedbackScreen()
	{
        // Set in the constructor, so Instance is valid before OnInit runs.
        instance = this;
    }

    private static FeedbackScreen instance = null;
    public static FeedbackScreen Instance
    {
        get
        {
            return instance;
        }
    }

    public override void OnInit( Value _movie, int _instanceId )
	{
        base.OnInit( _movie, _instanceId );
    }
	
	public void ShowGreat(string label)
	{
		movie.InvokeOneWay("ShowGreat", label);
	}

}
