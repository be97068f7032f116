/*
 * Abstract base for a StateMachine's states: holds the machine, a priority defaulting to 1 that
 * subclasses may set, and empty virtual hooks.
 */
using UnityEngine;

public abstract class State
{
    private StateMachine machine;

    protected int priority = 1;

    public State(StateMachine machine)
    {
        this.machine = machine;
    }

    public StateMachine Machine
    {
        get { return machine; }
    }

    public int Priority
    {
        get { return priority; }
    }

    public virtual void Constructor()
    {
    }

    public virtual void Destructor()
    {
    }

    public virtual void Update()
    {
    }
}
