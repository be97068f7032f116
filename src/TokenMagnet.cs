/*
 * Collects any Token that enters its trigger, making the token fly to the magnet.
 */
using UnityEngine;

public class TokenMagnet : MonoBehaviour {

	
	void OnTriggerEnter(Collider coll)
	{
		Token token = coll.GetComponent<Token>();
		if (token == null)
		{
			return;
		}
		token.Collect(this);
	}
}
