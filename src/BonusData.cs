/*
 * Base asset for time-limited bonuses. The window's start and stop are serialized as strings,
 * parsed back to DateTime and cached in OnEnable. Update then calls Valid inside the window and
 * Invalid outside it.
 */
using UnityEngine;
using System;

[AdvancedInspector]
public abstract class BonusData : ScriptableObject {

    [SerializeField]
    private string start;
    [Inspect]
    public DateTime Start
    {
        // An empty string reads as DateTime's default value instead of being parsed.
        get { return string.IsNullOrEmpty(start) ? new DateTime() : DateTime.Parse(start); }
        set { start = value.ToString(); startTime = value; }
    }
    private System.DateTime startTime = new System.DateTime();

    [SerializeField]
    private string stop;
    [Inspect]
    public DateTime Stop
    {
        get { return string.IsNullOrEmpty(stop) ? new DateTime() : System.DateTime.Parse(stop); }
        set { stop = value.ToString(); stopTime = value; }
    }
    private System.DateTime stopTime = new System.DateTime();

    private void OnEnable()
    {
        startTime = Start;
        stopTime = Stop;
    }

    public void Update()
    {
        DateTime nowTime = System.DateTime.Now;
        // Both bounds are inclusive, and the comparison uses the cached times, which the setters
        // keep in step with the strings.
        if (nowTime < startTime || nowTime > stopTime)
        {
             Invalid(); 
        }
        else
        {
           Valid();
        }
    }
    protected abstract void Valid();
    protected abstract void Invalid();
}
