/*
 * Steps an index through a list of sprite frames, holding each for a set number of Update calls,
 * then loops, or hides and stops the object when looping is off.
 */
using UnityEngine;


[RequireComponent(typeof(Material))]
public class SpriteSheetAnimator : MonoBehaviour {
	public Vector2[] spriteOffset;
	public int[] frameDuration;
	
	public bool isActivated = true;
	public bool isVisible = true;
	
	public bool isLooping = true;
	
	private int frameCount = 0;
	private int arrayCounter = 0;
	
	void Start () {
		gameObject.SetActive(isVisible);
		enabled = isActivated;
	}
	
	// Update is called once per frame
	void Update () {
		if (arrayCounter < spriteOffset.Length)
		{
			GetComponent<Renderer>().material.mainTextureOffset = spriteOffset[arrayCounter];
			frameCount += 1;
			// Durations count frames, not seconds, so each must be at least 1, and frameDuration
			// must be at least as long as spriteOffset.
			if (frameCount == frameDuration[arrayCounter])
			{
				frameCount = 0;
				arrayCounter += 1;
			}
		}
		else
		{
			if (!isLooping)
			{
				gameObject.SetActive(false);
				enabled = false;
			}
			
			arrayCounter = 0;
			frameCount = 0;
		}

	}

	public void Activate()
	{
		gameObject.SetActive(false);
		enabled = false;
		
		arrayCounter = 0;
		frameCount = 0;

		gameObject.SetActive(true);
		enabled = true;
	}
}
