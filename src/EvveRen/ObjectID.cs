/*
 * Stores an integer identifier as a ScriptableObject under the "ObjectID" key of a GameObject's
 * Metadata and resolves identifiers back to objects by scanning the scene. GetObject calls GetID
 * on every active GameObject it finds.
 */
using UnityEngine;
using EvveRen;

namespace EvveRen
{
	[System.Serializable]
	public class ObjectID : ScriptableObject
	{
		public const int INVALID_ID = -1; 

		public const string TAG = "ObjectID";

		[SerializeField]
		int objectID;
		
		public int value
		{
			get
			{
				return objectID;
			}
			set
			{
				objectID = value;
			}
		}

		/// <summary>
		/// Returns INVALID_ID (-1) when there is no Metadata, no entry under TAG, or an entry of
		/// another type. It uses plain GetComponent, so a lookup never adds a component.
		/// </summary>
		public static int GetID(GameObject o)
		{
			var meta = o.GetComponent<Metadata>();
			if (meta == null)
			{
				return ObjectID.INVALID_ID;
			}
			ScriptableObject so;
			if (!meta.Data.TryGetValue(ObjectID.TAG, out so))
			{
				return ObjectID.INVALID_ID;
			}
			var id = so as ObjectID;
			if (id == null)
			{
				return ObjectID.INVALID_ID;
			}
			return id.value;
		}

		/// <summary>
		/// This is a linear scan over all loaded objects. With duplicate IDs, the first active
		/// match in enumeration order wins, and null is returned when none match.
		/// </summary>
		public static GameObject GetObject(int id)
		{
			foreach (var o in GameObject.FindObjectsOfType(typeof(GameObject)))
			{
				var go = o as GameObject;
				//make sure it's active in Hierarchy!
				if (!go.activeInHierarchy) 
				{
					continue;
				}
				var gid = ObjectID.GetID(go);
				// Without the INVALID_ID test, GetObject(-1) would return the first object that
				// has no ID at all.
				if (gid == ObjectID.INVALID_ID || gid != id)
				{
					continue;
				}
				return go;
			}
			return null;
		}
	}
}
