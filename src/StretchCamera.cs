/*
 * Sets the camera viewport each frame to keep targetaspect, centred in the window, with bars on
 * the spare sides.
 */
using UnityEngine;

public class StretchCamera : MonoBehaviour {
	public float targetaspect = 1.5f;

	private Camera cam;
	
	void Start () 
	{	    
		cam = gameObject.camera;
	}
	
	void Update () 
	{  
	    float windowaspect = (float)Screen.width / (float)Screen.height;
		float scaleheight = windowaspect / targetaspect;
		Rect rect = cam.rect;
	
		// Window narrower than target: full width, shorter height; e.g. window 1.0 over target 1.5
		// gives height 0.667 and y 0.167.
		if (scaleheight < 1.0f) 
		{  
	       rect.width = 1.0f;
	       rect.height = scaleheight;
	       rect.x = 0;
	       rect.y = (1.0f - scaleheight) / 2.0f;		
		}
		else 
		{
		    // Wider window: the width shrinks instead and is centred horizontally.
		    float scalewidth = 1.0f / scaleheight;
		    
		    rect.width = scalewidth;
		    rect.height = 1.0f;
		    rect.x = (1.0f - scalewidth) / 2.0f;
		    rect.y = 0;
		}
	
		//set camera rect only if different (to avoid to resize (and clear) renderTextures)
		if(rect.x != cam.rect.x ||
			rect.y != cam.rect.y ||
			rect.width != cam.rect.width ||
			rect.height != cam.rect.height)
		{
			cam.rect = rect;
		}		
	}
}
