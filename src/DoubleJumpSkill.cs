/*
 * Start registers this skill and its hop type with the player. Spawn plays the audio and attaches
 * each binding's prefab to its named player bone, and Unspawn makes every spawned instance shrink
 * to zero over 0.8 seconds, set to destroy its game object at the end, then forgets them.
 */
using UnityEngine;
using System.Collections.Generic;

[AdvancedInspector]
public class DoubleJumpSkill : MonoBehaviour 
{
	[Inspect]
	public HopType hopType;
	[Inspect]
	public BoneBinding[] bindings;
	[Inspect]
	public AudioItem audio;

	List<GameObject> instances = new List<GameObject>();

	void Start()
	{
		Player.Instance.hop = hopType;
		Player.Instance.doubleJump = this;
	}

	public void Spawn()
	{
		AudioManager.Play(audio, Player.Instance.transform);
		for(int i = 0; i < bindings.Length; i++)
		{
			// Bindings missing a prefab or bone name are logged and skipped; a bone the player
			// can't find is skipped without a log.
			if(bindings[i].prefab == null || string.IsNullOrEmpty(bindings[i].bone))
			{
				Debug.Log("Couldn't spawn fx", this);
				continue;
			}

			Transform transform = Player.Instance.FindBone(bindings[i].bone);
			if(transform == null) continue;
				
			GameObject instance = Instantiate(bindings[i].prefab, transform.position, transform.rotation) as GameObject;
			instance.transform.parent = transform;
			instances.Add(instance);
		}
	}

	public void Unspawn()
	{
		for(int i = 0; i < instances.Count; i++)
		{
			// Instances already destroyed elsewhere test false and are skipped.
			if(!instances[i]) continue;

			ProgAnimationCurve curve = instances[i].AddComponent<ProgAnimationCurve>();
			
			curve.UseSclale = true;
			curve.StartScale = Vector3.one;
			curve.EndScale = Vector3.zero;
			curve.ScaleAnim = AnimationCurve.EaseInOut(0.0f, 0.0f, 0.8f, 1.0f);
			curve.EndType = ProgAnimationCurve.ProgAnimEndType.DestroyGameObject;
			curve.Play();
		}

		instances.Clear();
	}

	[System.Serializable, Expandable]
	public class BoneBinding
	{
		[Inspect]
		public GameObject prefab;
		[Inspect]
		public string bone;
	}
}
