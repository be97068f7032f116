/*
 * Pooled slam wave. Show places it at the player, sets its rigidbody velocity, enables the
 * collider, visual and TriExplode child, and schedules Hide after timeToLive. Hide reverses all of
 * that and marks the wave hidden for reuse. While active, every GPI on an entered collider is hit.
 */
using UnityEngine;

public class SlamWaveBehaviour : MonoBehaviour
{
	public float timeToLive;
	
	private bool isHidden;
	
	public bool IsHidden
	{
		get { return isHidden; }
		set { isHidden = value; }
	}
	
	private Player player
	{
		get { return Player.Instance; }
	}
	
	private GameObject VisualMesh;
	
	public void Show(Vector3 direction)
	{
		// Audio
		AudioManager.Play("Char_Slam_Wave", transform);
		
		// Children are looked up by name, so the prefab needs children called SlamWaveVisual and
		// TriExplode.
		VisualMesh = transform.FindChild("SlamWaveVisual").gameObject;
		
		transform.position = player.transform.position;
		rigidbody.velocity = direction;
		GetComponent<SphereCollider>().enabled = true;
		transform.FindChild("TriExplode").gameObject.SetActive(true);
		VisualMesh.GetComponent<MeshRenderer>().enabled = true;
		isHidden = false;
		Invoke("Hide", timeToLive);
	}
	
	public void Hide()
	{
		VisualMesh = transform.FindChild("SlamWaveVisual").gameObject;
		
		transform.FindChild("TriExplode").gameObject.SetActive(false);
		GetComponent<SphereCollider>().enabled = false;
		VisualMesh.GetComponent<MeshRenderer>().enabled = false;
		rigidbody.velocity = Vector3.zero;
		isHidden = true;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		var gpis = collider.GetComponents<GPI>();
		foreach(GPI gpi in gpis)
		{
			gpi.Hit(this, 0);
		}
	}
}
