/*
 * Plays and stops sounds by AudioItem or by name. An item asked for by name is made once and kept,
 * with one clip sub item. Each play makes an AudioObject at the position, under the parent if any.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AudioManager
{
    static Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();

    public static AudioItem GetAudioItem(string id)
    {
        AudioItem item;
        if (!items.TryGetValue(id, out item) || !item)
        {
            item = ScriptableObject.CreateInstance<AudioItem>();
            item.name = id;
            item.subItems = new AudioSubItem[] { new AudioSubItem() };
            items[id] = item;
        }
        return item;
    }

    public static AudioObject Play(string id)
    {
        return Play(GetAudioItem(id), Vector3.zero, null);
    }

    public static AudioObject Play(string id, Transform parent)
    {
        return Play(GetAudioItem(id), parent);
    }

    public static AudioObject Play(string id, Vector3 position)
    {
        return Play(GetAudioItem(id), position, null);
    }

    public static AudioObject Play(AudioItem item)
    {
        return Play(item, Vector3.zero, null);
    }

    public static AudioObject Play(AudioItem item, Transform parent)
    {
        return Play(item, parent.position, parent);
    }

    public static AudioObject Play(AudioItem item, Vector3 position)
    {
        return Play(item, position, null);
    }

    public static AudioObject Play(AudioItem item, Vector3 position, Transform parent)
    {
        if (!item)
        {
            return null;
        }
        GameObject go = new GameObject("AudioObject " + item.name);
        go.transform.position = position;
        go.transform.parent = parent;
        AudioObject audioObject = go.AddComponent<AudioObject>();
        audioObject.audioItem = item;
        audioObject.endTime = Time.realtimeSinceStartup + Length(item);
        return audioObject;
    }

    public static void Stop(string id)
    {
        foreach (AudioObject audioObject in Object.FindObjectsOfType<AudioObject>())
        {
            if (audioObject.audioItem.name == id)
            {
                audioObject.Stop();
            }
        }
    }

    public static void Stop(AudioItem item)
    {
        if (item)
        {
            Stop(item.name);
        }
    }

    // The longest of the sub items, a nested item counting its own length.
    static float Length(AudioItem item)
    {
        float length = 0f;
        foreach (AudioSubItem sub in item.subItems)
        {
            length = Mathf.Max(length, sub.IsClip() ? (sub.clip ? sub.clip.length : 0f) : (sub.audioItem ? Length(sub.audioItem) : 0f));
        }
        return length;
    }
}
