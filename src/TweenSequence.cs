using UnityEngine;

//
// Manages a list of tween animations to run in sequence
// when created:
// tweengameobjects manageslist of tweens

// when start:
// if it has delay before play, waits

// functions
// play tween at index.
//
// when tween is done:
// index++
// play tween at new index

public class TweenSequence: MonoBehaviour
{
	public TweenObject[] tweens;
	private int index;
	
	public bool loopTweens;
	
	public bool disableAtStartUp;
	
	public bool doAllOneShot=true;
	public float delayAtStartUp=1;
	
	
	// Use this for initialization
	private void Start ()
	{
		if(tweens.Length==0)
		{
			tweens=gameObject.GetComponentsInChildren<TweenObject>();			
		}
		if(disableAtStartUp)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.Invoke("Enable",delayAtStartUp);
		}
	}
	private void Enable()
	{
			this.gameObject.SetActive(true);
			index++;
			tweens[index-1].StartTweens();		
	}
	
	public void NextTween()
	{
		if(index<tweens.Length)
		{
			index++;
			tweens[index-1].StartTweens();
		}
		else
		{
			if(loopTweens)
			{
				index=1;
				tweens[0].StartTweens();
			}
		}
	}
	
	
	public void Activate()
	{
		if(!doAllOneShot)
		{
			NextTween();
		}
	}
}
