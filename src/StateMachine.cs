/*
 * Runs one State at a time for its owner. A switch sets NextState, runs the old state's Destructor,
 * makes it PreviousState and runs the new state's Constructor; a state may switch again from there.
 * SwitchState is ignored while Locked; ForceSwitchState is not, and ends the lock.
 */
using System;

public class StateMachine
{
	public State CurrentState { get; private set; }

	public State PreviousState { get; private set; }

	public State NextState { get; private set; }

	public bool Locked { get; set; }

	public StateMachine(object owner)
	{
	}

	public void SwitchState(State state)
	{
		if (!Locked)
			ForceSwitchState(state);
	}

	public void ForceSwitchState(State state)
	{
		Locked = false;
		NextState = state;
		State old = CurrentState;
		if (old != null)
			old.Destructor();
		PreviousState = old;
		CurrentState = state;
		state.Constructor();
	}

	public bool IsInState(Type type)
	{
		return type.IsInstanceOfType(CurrentState);
	}

	// Runs the current state's setup again, e.g. after the owner's visuals were replaced.
	public void ReloadState()
	{
		if (CurrentState == null)
			return;
		CurrentState.Destructor();
		CurrentState.Constructor();
	}

	public void Update()
	{
		if (CurrentState != null)
			CurrentState.Update();
	}
}
