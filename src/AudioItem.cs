/*
 * A named sound entry: the sub items it picks its clips (or nested items) from.
 */
using UnityEngine;

public class AudioItem : ScriptableObject
{
    public AudioSubItem[] subItems = new AudioSubItem[0];
}
