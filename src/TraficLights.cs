/*
 * Cycles three child objects named Green, Yellow and Red, with exactly one active after each
 * switch, and switches every timer seconds. Start saves the inspector value of timer as the
 * period. The children's authored active states hold until the first switch, which goes to Yellow.
 * All three children must exist, or Start throws.
 */
using UnityEngine;

public class TraficLights : MonoBehaviour {

	public float timer = 0;
	float startTimer;
	int CurrentLight = 0; //0 == Green,1==Yellow,2==Red
	private GameObject Green,Yellow,Red;
	
	void Start () 
	{
		startTimer = timer;
		Green = transform.FindChild("Green").gameObject;
		Yellow = transform.FindChild("Yellow").gameObject;
		Red = transform.FindChild("Red").gameObject;
	}
	
	
	void Update () 
	{
		timer-=Time.deltaTime;
		
		if(timer<0)
		{
			CurrentLight++;
			if(CurrentLight>2)
			{
				CurrentLight=0;
			}
			changeLight();
			timer=startTimer;
		}
		
		
		
	}
	
	void changeLight()
	{
		if(CurrentLight==0)
		{
			Green.SetActive(true);
			Yellow.SetActive(false);
			Red.SetActive(false);
		}
		else if(CurrentLight==1)
		{
			Green.SetActive(false);
			Yellow.SetActive(true);
			Red.SetActive(false);
		}
		else if(CurrentLight==2)
		{
			Green.SetActive(false);
			Yellow.SetActive(false);
			Red.SetActive(true);
		}
		
	}
}
