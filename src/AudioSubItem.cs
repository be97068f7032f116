/*
 * Holds the serialized settings for one sound entry that points at either a clip or another sound
 * entry, chosen by subItemType. IsClip and ToString both branch on that field to decide which
 * reference applies.
 */
using System;
using UnityEngine;

[Serializable]
[Expandable]
public class AudioSubItem
{
    public AudioSubItem()
    {
    }

    /// <summary>
    /// ToString reads only the reference that matches this type, so the other reference can stay
    /// unset.
    /// </summary>
    [Inspect] public AudioSubItemType subItemType;
    /// <summary>
    /// You can chose to specify a clip or an item depending on the
    /// item type you chose
    /// </summary>
    [Inspect("IsClip", false)]
    public AudioItem audioItem;

    [Inspect("IsClip", true)]
    public AudioClip clip;

    /// <summary>
    /// The probability that this sub item will be played (0~1)
    /// </summary>
    [Inspect]
    public float probability = 1;

    [Inspect]
    [RangeValue(0, 1)]
    public float volume = 1;

    [Inspect]
    public float pitchShift;

    [Inspect]
    public float pan2D;

    [Inspect]
    public float delay;

    [Inspect]
    public float randomPitch;

    [Inspect]
    public float randomVolume;

    [Inspect]
    public float randomDelay;

    [Inspect]
    public float clipStopTime;

    [Inspect]
    public float clipStartTime;

    [Inspect]
    public float fadeIn;

    [Inspect]
    public float fadeOut;

    [Inspect]
    public bool randomStartPosition;

    public bool IsClip()
    {
        return subItemType == AudioSubItemType.Clip;
    }

    public override string ToString()
    {
        if (subItemType == AudioSubItemType.Clip) 
        {
            // Reads clip.name only when a clip is assigned, otherwise the name part is left empty.
            return "CLIP: " + (clip != null ? clip.name : string.Empty);
        }
        else 
        {
            // Any type other than Clip takes this branch and reads audioItem.name, giving "ITEM: "
            // followed by that entry's name.
            return "ITEM: " + audioItem.name;
        }
    }
}
