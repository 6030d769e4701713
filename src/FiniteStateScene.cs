/*
 * Hosts a state machine on a Unity component. A subclass overrides onInitStates_ to register
 * states through Configure and return the first state. Start builds the machine, calls that
 * override and then enters the returned state.
 */
using UnityEngine;
using System;
using FiniteStateMachine;

public class FiniteStateScene<_State_, _Trigger_>
	: MonoBehaviour
{
	public class StateImpl : FiniteStateMachine.StateImpl<_State_, _Trigger_> 
	{
		public StateImpl() {}
		public StateImpl(_State_ _state) {
			state = _state;
		}
	}
	public class StateMachine : FiniteStateMachine.Machine<_State_, _Trigger_, StateImpl> {}
	
	StateMachine stateMachine_;

	// override it
	protected virtual _State_ onInitStates_() { 	throw new InvalidOperationException("_BuildStates must be implemented"); }


	/// <summary>
	/// Both accessors need Start to have created the machine and entered a state.
	/// </summary>
	protected StateImpl stateImpl_ { get { return stateMachine_.stateImpl; } }
	protected _State_ state_ { get { return stateMachine_.stateImpl.state; } }
	
	
	/// <summary>
	/// Always registers a fresh object, replacing any earlier one for the same state.
	/// </summary>
	protected StateImpl Configure(_State_ _state)
	{
		StateImpl impl = new StateImpl(_state);
		return stateMachine_.Configure (impl);
	}

	protected void Fire(_Trigger_ _trigger)
	{
		stateMachine_.Fire(_trigger);
	}

	// Monobehaviour events.

	protected void Start()
	{
		stateMachine_ = new StateMachine();
		_State_ firstState = onInitStates_();
		stateMachine_.Initialize(firstState);
	}

	protected void OnDestroy()
	{
		// Skips the call when the object is destroyed before Start ran.
		if( stateMachine_ != null )
			stateMachine_.Terminate();
	}
}
