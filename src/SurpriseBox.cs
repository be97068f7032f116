/*
 * Destroys a GameObject once its SurpriseBoxBehavior component gets disabled, so disabled boxes
 * don't linger.
 */
using UnityEngine;

public class SurpriseBox : MonoBehaviour 
{
	void OnTriggerEnter(Collider objectToCollide)
	{
	}
}

public class SurpriseBoxBehavior : MonoBehaviour
{
	void OnDisable()
	{
		GameObject.Destroy(this.gameObject);
	}
}
