/*
 * Callback signatures, display states and per-reward data for the reward screen. This part of
 * RewardStruct adds a display object to the prefab, text, title, quantity and RewardType of
 * RewardScreen.cs.
 */
using UnityEngine;

public delegate void RewardScreenOnAnimIn(string text, string title);
public delegate void RewardScreenOnAnimOut();
public delegate void RewardScreenOnReady(int remainingObjects);
public delegate void RewardScreenOnShowing();

public enum RewardScreenState { Ready, AnimIn, Showing, AnimOut, Showing2d }

public partial struct RewardStruct
{
    public GameObject DisplayObject;
}
