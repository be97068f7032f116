/*
 * Attaches a hidden, string-keyed store of ScriptableObject entries to a GameObject so other code
 * can keep per-object data under a tag.
 */
using UnityEngine;

namespace EvveRen
{
	[AddComponentMenu("")]
	[AdvancedInspector]
	public class Metadata : MonoBehaviour
	{
		[System.Serializable]
		public class MetaDictionary : UniDictionary<string, ScriptableObject> { }

		[SerializeField]
		MetaDictionary data;
		
		[Inspect]
		public MetaDictionary Data 
		{ 
			get 
			{
				// The store is created on first access if the field is still null, so callers
				// always get a usable dictionary.
				if (data == null)
				{
					data = new MetaDictionary();
				}
				return data;
			} 
		}

		//Make sure to always keep this component hidden in the inspector.
		public void OnEnable()
		{
			hideFlags = HideFlags.HideInInspector;
		}

		/// <summary>
		/// Unlike the built-in GetComponent, this adds a Metadata component when none exists, so
		/// merely reading through it can add a component to the object.
		/// </summary>
		public static Metadata GetComponent(GameObject go)
		{
			Metadata meta = go.GetComponent<Metadata>();
			if (meta == null)
			{
				meta = go.AddComponent<Metadata>();
			}
			return meta;
		}
	}
}
