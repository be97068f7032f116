/*
 * A logic condition that is true while the player's current state matches a type chosen in the
 * inspector. The picker lists null plus every type assignable to PlayerState across all loaded
 * assemblies; picking one stores only its short name, which Enable turns back into a Type for Play
 * to compare by reference.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using EvveRen.Logic;

[AddComponentMenu("")]
[AdvancedInspector]
[Descriptor(Name = "Player State Condition")]
public class PlayerStateCondition : LogicCondition
{
    [NonSerialized]
    private Type type;

    [SerializeField]
    private string stateName = string.Empty;

    [Inspect]
    public string State { get { return stateName; } }

    /// <summary>
    /// Sets the state type checked by the condition; setting it also changes the stored state name.
    /// </summary>
    [Inspect]
    [Restrict("GetStates")]
    public Type StateName
    {
        // Always null on read; the chosen name is shown through State.
        get { return null; }
        set { stateName = value == null ? string.Empty : value.Name; }
    }

    public List<object> GetStates()
    {
        List<object> states = new List<object>();
        states.Add(null);

        Assembly[] assembblies = AppDomain.CurrentDomain.GetAssemblies();
        foreach (Assembly assembly in assembblies)
        {
            foreach (Type type in assembly.GetTypes())
            {
                if (typeof(PlayerState).IsAssignableFrom(type))
                {
                    states.Add(type);
                }
            }
        }
        return states;
    }

	public override void Enable()
	{
		base.Enable();
		// Must run before Play; Type.GetType returns null for a name it cannot resolve, and Play
		// then compares against null.
		type = Type.GetType(stateName);
	}

    public override bool Play()
    {
		if(Player.Instance == null)
			return false;
		
		return (object)Player.Instance.CurrentState == (object)type;
    }
}
