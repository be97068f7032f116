/*
 * One bundle of a language: its localized entries by id, kept in serializable form and rebuilt by
 * Deserialize, written back by Serialize, as Language does with its bundles.
 */
using System;
using UnityEngine;
using EvveRen;

[Serializable]
public sealed class LocalizationBundle
{
    [Serializable]
    public sealed class PairDictionary : UniDictionary<string, LocalizationPair>
    {
    }

    [SerializeField]
    private PairDictionary pairs = new PairDictionary();

    public PairDictionary Pairs { get { return pairs; } }

    public bool TryGetPair(string id, out LocalizationPair pair)
    {
        return pairs.TryGetValue(id, out pair);
    }

    public void Deserialize()
    {
        pairs.Deserialize();
    }

    public void Serialize()
    {
        pairs.Serialize();
    }
}
