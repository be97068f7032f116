/*
 * Keeps static sets of live instances, one per ancestor type that carries RegisterableAttribute,
 * so callers can fetch every live instance of such a type. Awake registers the object and
 * OnDestroy unregisters it, and each concrete type's list of attributed ancestors is computed once
 * and cached. Subclasses that override Awake or OnDestroy must call the base versions, or the
 * instance is never added to or removed from the sets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Registered monobehaviour provides a simple object tracking
/// for any inherited instance.
/// 
/// This can be usefull for multi-object management as it only
/// requires a single Its best used on overarching arbitrary objects
/// that don't need to be mono-self contained.
/// </summary>
public abstract class RegisteredMonoBehaviour : CachedMonoBehaviour
{
	protected RegisteredMonoBehaviour()
	{

	}

	/// <summary>
	/// Guards against registering twice and against unregistering an object that was never
	/// registered.
	/// </summary>
	private bool registered;
	/// <summary>
	/// Lets base.Awake run at most once per instance through this override.
	/// </summary>
	private bool created;

	/// <summary>
	/// An instance sits in the set of every attributed ancestor. For B : A :
	/// RegisteredMonoBehaviour with the attribute on both, a B is listed under A and under B.
	/// </summary>
	private static Dictionary<Type, HashSet<RegisteredMonoBehaviour>> instanceCollection = new Dictionary<Type, HashSet<RegisteredMonoBehaviour>>();
	/// <summary>
	/// Maps each concrete type to its attributed ancestors and is filled the first time that type
	/// registers.
	/// </summary>
	private static Dictionary<Type, HashSet<Type>> typeTree = new Dictionary<Type, HashSet<Type>>();

	protected override void Awake()
	{
		Register(this);
		if (!created)
			base.Awake();
		created = true;
	}

	protected virtual void OnDestroy()
	{
		Unregister(this);
	}

	/// <summary>
	/// Gets a duplicated array of instances for the given type.
	/// </summary>
	/// <returns>The instances.</returns>
	/// <param name="type">Type.</param>
	public static RegisteredMonoBehaviour[] GetInstances(Type type)
	{
		// A type that never had a registered instance gives an empty array, not null.
		HashSet<RegisteredMonoBehaviour> set;
		if (instanceCollection.TryGetValue(type, out set))
		{
			RegisteredMonoBehaviour[] array = new RegisteredMonoBehaviour[set.Count];
			// Returns a copy, so callers can iterate while instances are created or destroyed.
			set.CopyTo(array);
			return array;
		}
		return new RegisteredMonoBehaviour[0];
	}

	/// <summary>
	/// Gets a duplicated array of instances for the given type.
	/// </summary>
	/// <returns>The instances.</returns>
	public static T[] GetInstances<T>() where T:RegisteredMonoBehaviour
	{
		HashSet<RegisteredMonoBehaviour> set;
		if (instanceCollection.TryGetValue(typeof(T), out set))
		{
			// Array covariance lets T[] pass as RegisteredMonoBehaviour[], and every member of T's
			// set derives from T, because an object is only added under the types in its own tree.
			T[] array = new T[set.Count];
			set.CopyTo(array);
			return array;
		}
		return new T[0];
	}

	/// <summary>
	/// Registers all instances of its base along.
	/// </summary>
	/// <param name="item">Item.</param>
	private static void Register(RegisteredMonoBehaviour item)
	{
		if (item.registered)
		{
			UDebug.LogWarning("An instance is trying to be registered twice.");
			return;
		}

		Type type = item.GetType();
		HashSet<Type> tree = GetTree(type);

		// With no attributed ancestors the tree is empty, so the object is marked registered but
		// appears in no set.
		foreach (Type superType in tree)
		{
			HashSet<RegisteredMonoBehaviour> set;
			if (!instanceCollection.TryGetValue(superType, out set))
			{
				set = new HashSet<RegisteredMonoBehaviour>();
				instanceCollection.Add(superType, set);
			}

			set.Add(item);
		}

		item.registered = true;
	}

	/// <summary>
	/// Unregisters all of its base instances along.
	/// </summary>
	/// <param name="item">Item.</param>
	private static void Unregister(RegisteredMonoBehaviour item)
	{
		if (!item.registered)
		{
			UDebug.LogWarning("An unregistered instance of type " + item.GetType().Name + " is trying to be unregistered.");
			return;
		}

		Type type = item.GetType();
		HashSet<Type> tree = GetTree(type);
		
		foreach (Type superType in tree)
		{
			HashSet<RegisteredMonoBehaviour> set;
			if (instanceCollection.TryGetValue(superType, out set))
			{
				// Emptied sets stay in the dictionary, so the type keeps returning an empty array.
				set.Remove(item);
			}
		}

		item.registered = false;
	}

	/// <summary>
	/// Gets type tree, down only to the MonoBehaviour's child.
	/// </summary>
	/// <returns>The tree.</returns>
	/// <param name="type">Type.</param>
	private static HashSet<Type> GetTree(Type type)
	{
		HashSet<Type> tree;
		if (!typeTree.TryGetValue(type, out tree))
		{
			tree = new HashSet<Type>();
			ValidateType(ref tree, type);
			
			typeTree.Add(type, tree);
		}
		
		return tree;
	}

	/// <summary>
	/// Validates and deconstructs the type in to each its parents that also contain the Registerable attribute.
	/// </summary>
	/// <param name="tree">Collected types.</param>
	/// <param name="type">Type.</param>
	private static void ValidateType(ref HashSet<Type> tree, Type type)
	{
		// inherit is false, so each class counts only if it declares the attribute itself. The
		// recursion checks every ancestor on its own.
		object[] attributes = type.GetCustomAttributes(typeof(RegisterableAttribute), false);
		if (attributes.Length > 0)
		{
			tree.Add(type);
		}

		// Stops before RegisteredMonoBehaviour, so it and its bases are never collected. For B : A
		// : RegisteredMonoBehaviour it visits B and then A.
		if (type.BaseType != typeof(RegisteredMonoBehaviour))
		{
			ValidateType(ref tree, type.BaseType);
		}
	}
}
