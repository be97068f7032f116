/*
 * Pairs a runtime Dictionary with two parallel serialized lists that Unity can store. Every member
 * except Count and Serialize first calls Deserialize if the lists have not been loaded, so reads
 * and writes go to the dictionary. Edits only reach the lists when Serialize copies the dictionary
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

namespace EvveRen
{
	[System.Serializable]
	public class UniDictionary<Key, Value> : IEnumerable
	{
		/// <summary>
		/// This field is not marked for serialization, so it starts false after loading and forces
		/// the next access to rebuild from the lists.
		/// </summary>
		bool deserialized;

		[SerializeField]
		List<Key> keys = new List<Key>();
		[SerializeField]
		List<Value> values = new List<Value>();

		Dictionary<Key, Value> dictionary = new Dictionary<Key, Value>();

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public Dictionary<Key, Value>.KeyCollection Keys
		{
			get
			{
				if (!deserialized)
				{
					Deserialize();
				}
				return dictionary.Keys;
			}
		}

		public Dictionary<Key, Value>.ValueCollection Values
		{
			get
			{
				if (!deserialized)
				{
					Deserialize();
				}
				return dictionary.Values;
			}
		}

		/// <summary>
		/// Avoids forcing a load: before Deserialize it reports the key list length, and afterwards
		/// the live count, which includes changes not yet serialized.
		/// </summary>
		public int Count
		{ 
			get
			{
				if(deserialized)
					return dictionary.Count;
				return keys.Count;
			}
		}

		public Value this[Key key]
		{
		    // A missing key yields default(Value) instead of throwing, for example null for
		    // ScriptableObject values.
		    get { Value value = default(Value); TryGetValue(key, out value); return value; }
			set { ChangeValue(key, value); }
		}

		public Dictionary<Key,Value>.Enumerator GetEnumerator()
		{
			if (!deserialized)
			{
				Deserialize();
			}
			return this.dictionary.GetEnumerator();
		}

		public void Add(Key key, Value value)
		{
			if (!deserialized)
			{
				Deserialize();
			}
			// Throws on an existing key; ChangeValue adds or replaces instead.
			dictionary.Add(key, value);
		}

		public void Remove(Key key)
		{
			if (!deserialized)
			{
				Deserialize();
			}
			dictionary.Remove(key);
		}

		public bool TryGetValue(Key key, out Value value)
		{
			if (!deserialized)
			{
				Deserialize();
			}
			return dictionary.TryGetValue(key, out value);
		}

		public void ChangeValue(Key key,Value value)
		{
			if (!deserialized)
			{
				Deserialize();
			}
			dictionary[key] = value;	
		}

		/// <summary>
		/// Rebuilds from scratch on each call, discarding unserialized edits. It pairs keys[i] with
		/// values[i], so a shorter values list or a repeated key throws.
		/// </summary>
		public void Deserialize()
		{
			dictionary = new Dictionary<Key, Value>();
			for (int i = 0; i < keys.Count;i++)
			{
				dictionary.Add(keys[i], values[i]);
			}
			deserialized = true;
		}

		public void Serialize()
		{
			// If nothing was loaded, the lists are already current; clearing them here would erase
			// stored data.
			if (!deserialized)
			{
				return;
			}
			keys.Clear();
			values.Clear();
			foreach(var kvp in dictionary)
			{
				keys.Add(kvp.Key);
				values.Add(kvp.Value);
			}
		}
	}
}
