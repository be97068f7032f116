/*
 * On each ball bag OnInit, parents a fresh copy of the magnet prefab to every ball at its origin
 * with no rotation. Each copy is recorded so OnDestroy can unsubscribe and destroy them all.
 */
using UnityEngine;
using System.Collections.Generic;

[AdvancedInspector]
public class MagnetShotSkill : MonoBehaviour
{
	[Inspect]
	public GameObject magnet;
	private GameObject instance;
	/// <summary>
	/// Holds every copy created across all OnInit calls, while the single instance field keeps only
	/// the latest one.
	/// </summary>
	private List<GameObject> instances = new List<GameObject>();
	
	private void Start()
	{
		Player.Instance.BallBag.OnInit += AddMagnet;
	}
	
	private void AddMagnet()
	{
		if(magnet == null) return;
		foreach(Projectile ball in Player.Instance.BallBag.Balls)
		{
			instance = Instantiate(magnet) as GameObject;
			instances.Add(instance);
			instance.transform.parent = ball.transform;
			instance.transform.localPosition = Vector3.zero;
			instance.transform.localRotation = Quaternion.identity;
		}
	}
	
	private void OnDestroy()
	{
		Player.Instance.BallBag.OnInit -= AddMagnet;
		foreach(GameObject created in instances)
			Destroy(created);
		instances.Clear();
	}
}
