using UnityEngine;
using UnitySQL;

/// <summary>
/// The Booster class.
/// </summary>
public abstract class Booster<T> : BoosterBase where T : Booster<T>
{
	static T instance;

	/// <summary>
	/// Gets the current booster instance
	/// </summary>
	public static T Instance { get { return instance; } }
	
	/// <summary>
	/// Returns true if the booster can be used.
	/// </summary>
	public bool CanBeUsed { get { return Data.currentState.quantity > 0; } }
	
	/// <summary>
	/// Code that runs each second while the booster is used.
	/// </summary>
	public abstract void Use();
	
	void OnEnable()
	{
		instance = (T)this;
	}
}
