/*
 * Keeps a list of BonusData assets from Resources/Bonus and from every bonus-type asset bundle.
 * The list is rebuilt whenever the bundle database raises OnUpdated. After a one-second delay,
 * Update is called on each entry every updateRate seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

[AdvancedInspector]
public class BonusManager : Manager<BonusManager>
{
    private List<BonusData> bonuses = new List<BonusData>();

    #region Constants/Fields
    private const string PATH = "Bonus/";

	[Inspect]
	public float updateRate = 4f;
    #endregion

    #region Init Methods
    private void Awake()
    {
        // The list stays empty until the database first raises OnUpdated, because nothing else
        // here fills it.
        AssetBundleDatabase.OnUpdated += RetrieveItemBundle;        
    }

	private void Start () 
    {
		// updateRate is read only once here, so changing it later does not change the repeat
		// interval.
		InvokeRepeating("UpdateBonus", 1f, updateRate);
	}
    #endregion

    #region Private Methods
    private void RetrieveItemBundle()
    {
        bonuses.Clear();
        Object[] bonus = Resources.LoadAll<BonusData>(PATH);
        foreach (BonusData data in bonus)
        {
            bonuses.Add(data);
        }

        List<AssetBundleDescriptor> descriptors = AssetBundleDatabase.GetDescriptorsByType(AssetBundleType.Bonus);
        if (descriptors != null)
        {
            foreach (AssetBundleDescriptor descriptor in descriptors)
            {
                AssetBundle itemBundle = AssetBundleDatabase.GetBundleByDescriptor(descriptor);
                Object[] bonusData = itemBundle.LoadAll(typeof(BonusData));
                foreach (BonusData data in bonusData)
                {
                    bonuses.Add(data);
                }
            }
        }
    }

	private void UpdateBonus()
	{
        for (int b = 0; b < bonuses.Count; b++)
        {
            bonuses[b].Update();
        }
	}
    #endregion
}
