/*
 * Says what an AudioSubItem points at: a clip, or another AudioItem.
 */
public enum AudioSubItemType
{
    Clip,
    Item
}
