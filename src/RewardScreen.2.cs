/*
 * Callback signatures, display states and per-reward data for the reward screen. Each RewardStruct
 * pairs a prefab and a display object with its text, title and RewardType.
 */
using UnityEngine;

public delegate void RewardScreenOnAnimIn(string text, string title);
public delegate void RewardScreenOnAnimOut();
public delegate void RewardScreenOnReady(int remainingObjects);
public delegate void RewardScreenOnShowing();

public enum RewardScreenState { Ready, AnimIn, Showing, AnimOut, Showing2d }

public struct RewardStruct
{
    public GameObject PrefabObject;
    public GameObject DisplayObject;
    public string Text;
    public string Title;
    public RewardType type;
}
