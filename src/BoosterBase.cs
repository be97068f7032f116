using UnityEngine;
using UnitySQL;

/// <summary>
/// The Booster base class.
/// </summary>
public abstract class BoosterBase : MonoBehaviour
{
	public static BoosterData data;
	private BoosterData ownData;
	
	/// <summary>
	/// Gets or sets the stored data.
	/// </summary>
	public BoosterData Data { get { return ownData; } set { data = ownData = value; } }
}
