/*
 * Stores one language's localization bundles by bundle ID, with its metadata, as a
 * ScriptableObject asset. When the asset is enabled, the dictionary and then each bundle in it are
 * rebuilt from serialized form, and Serialize writes them back in the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvveRen;

[Serializable]
[Expandable]
[AdvancedInspector]
public sealed class Language : ScriptableObject
{
    [Serializable]
    public sealed class LanguageDictionary : UniDictionary<string, LocalizationBundle>
    {
    }

    public Language()
    {
    }

    [SerializeField]
    private LocalizationMetadata metadata;

    [SerializeField]
    private LanguageDictionary bundles = new LanguageDictionary();

    // Properties

    [Inspect]
    [ReadOnly]
    public LocalizationMetadata Metadata { get { return metadata; } }
    public LanguageDictionary Bundles { get { return bundles; } }

    [Inspect]
    public List<LocalizationBundle> Collection
    {
        get
        {
            List<LocalizationBundle> collection = new List<LocalizationBundle>();
            // A new list is built on every read, so changing the returned list does not alter
            // bundles.
            foreach (KeyValuePair<string, LocalizationBundle> kvp in bundles)
            {
                collection.Add(kvp.Value);
            }

            return collection;
        }
    }

    // Functions


    void OnEnable()
    {
        Deserialize();
    }

    public bool TryGetBundle(string bundleID, out LocalizationBundle bundle)
    {
        return bundles.TryGetValue(bundleID, out bundle);
    }

    /// <summary>
    /// The dictionary is restored first, then each bundle it holds.
    /// </summary>
    public void Deserialize()
    {
        bundles.Deserialize();
        foreach (var kvp in Bundles)
            kvp.Value.Deserialize();
    }

    public void Serialize()
    {
        bundles.Serialize();
        foreach (var kvp in Bundles)
            kvp.Value.Serialize();
    }

}
