/*
 * Raycasts each new touch from the main camera and sends OnMouseDown to the object hit.
 */
using UnityEngine;

public class CameraMouseDown : MonoBehaviour {

	void Update ()
	{
        RaycastHit hit = new RaycastHit();
        for (int i = 0; i < Input.touchCount; i++)
        {
           
            if (Input.GetTouch(i).phase.Equals(TouchPhase.Began))
            {
                if (Camera.main != null)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
                    if (Physics.Raycast(ray, out hit))
                    {
                        // SendMessage requires a receiver by default, so a hit object without
                        // OnMouseDown logs an error.
                        hit.transform.gameObject.SendMessage("OnMouseDown");
                    }
                }
              
            }
        }
       

	}
}
