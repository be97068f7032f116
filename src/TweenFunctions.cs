/*
 * Easing functions: the value between start and end at a progress of 0..1.
 */
using UnityEngine;

public static class TweenFunctions
{
    public static float easeInOutSine(float start, float end, float value)
    {
        return start - (end - start) / 2f * (Mathf.Cos(Mathf.PI * value) - 1f);
    }
}
