/*
 * Runs one set of actions when its condition turns true and another when it turns false. Start
 * calls Init and Enable on the condition and Enable on every action. Update polls the condition
 * each frame and fires only when the result changes, so each action gets one Play call per
 * transition and its return value is not used.
 */
using UnityEngine;
using EvveRen.Logic;

/// <summary>
/// This package is the basis of the in-game logic.
/// </summary>
[AdvancedInspector]
public class LogicSwitch : MonoBehaviour 
{
    [CreateDerived]
    [Inspect]
    public LogicCondition condition;
    [CreateDerived]
    [Inspect]
    public LogicAction[] onTrue;
    [CreateDerived]
    [Inspect]
    public LogicAction[] onFalse;
    /// <summary>
    /// Previous frame's check. Because it starts false, a condition already met on the first frame,
    /// or no condition at all, fires onTrue once.
    /// </summary>
    private bool result = false;
    
    void Start () 
    {
        // Enable blocks
        if(this.condition)
        {
            this.condition.Init();
            this.condition.Enable();
        }

        foreach(LogicAction action in this.onTrue)
        {
            if(action)
            {
                action.Enable();
            }
        }

        foreach(LogicAction action in this.onFalse)
        {
            if(action)
            {
                action.Enable();
            }
        }
    }

    // Update is called once per frame
    void Update () 
    {
        // Check conditions
        bool check;
        if(this.condition)
        {
            check = this.condition.Play();
        }
        else
        {
            // Without a condition, the switch counts as always true.
            check = true;
        }

        // Play actions
        if(check
            && !this.result)
        {
            foreach(LogicAction anAction in this.onTrue)
            {
                if(anAction)
                {
                    anAction.Play();
                }
            }
        }

        // Play actions
        if(!check
            && this.result)
        {
            foreach(LogicAction anAction in this.onFalse)
            {
                if(anAction)
                {
                    anAction.Play();
                }
            }
        }

        // Change last result
        this.result = check;
    }
}
