/*
 * Keeps one implementation object per state plus a current state, and changes state when a trigger
 * appears in the current state's transition table. States are registered through Configure before
 * Initialize enters the first one. After that, Fire drives each change, and each change runs the
 * old state's onExit before the new state's onEnter.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FiniteStateMachine
{
	public class Machine<_State_, _Trigger_, _StateImpl_>
		where _StateImpl_ : StateImpl<_State_, _Trigger_>, new()
	{
		private Dictionary<_State_, _StateImpl_> _stateImplMap = new Dictionary<_State_, _StateImpl_>();

		public _StateImpl_ stateImpl { get; internal set; }

		public _StateImpl_ Configure(_State_ _state)
		{
			_StateImpl_ impl;
			// Returns the object already registered if there is one, so repeated calls for a state
			// keep configuring the same object.
			if (!_stateImplMap.TryGetValue(_state, out impl))
			{
				impl = new _StateImpl_();
				impl.state = _state;
				_stateImplMap.Add(_state, impl);
			}
			return impl;
		}

		public _StateImpl_ Configure(_StateImpl_ _stateImpl)
		{
			// Replaces any object already registered for that state.
			_stateImplMap[_stateImpl.state] = _stateImpl;
			return _stateImpl;
		}

		public void Configure(params _StateImpl_[] _stateImplS)
		{
			for (int i = 0; i < _stateImplS.Length; ++i)
			{
				var impl = _stateImplS[i];
				_stateImplMap[impl.state] = impl;
			}
		}

		public void Initialize(_State_ _state)
		{
			// A second call only logs; it still changes state, running the current state's onExit
			// first.
			if (stateImpl != null)
				Debug.LogError("Finite State machine must be initialized once.");

			_ChangeState(_state);
		}

		public void Fire(_Trigger_ _trigger)
		{
			_State_ nextState;
			// A trigger with no entry for the current state is ignored.
			if (stateImpl.transition.TryGetValue(_trigger, out nextState))
				_ChangeState(nextState);
		}

		public void Terminate()
		{
			// Clears the current state without calling its onExit.
			stateImpl = null;
		}

		private void _ChangeState(_State_ _state)
		{
			if (stateImpl != null)
				stateImpl.onExit();

			_StateImpl_ nextImpl;
			// If the target is unregistered, the old state has already run onExit but stays
			// current.
			if (!_stateImplMap.TryGetValue(_state, out nextImpl))
			{
				Debug.LogError("There is no state");
				return;
			}

			stateImpl = nextImpl;
			stateImpl.onEnter();
		}
	}

	public class Machine<_State_, _Trigger_> : Machine<_State_, _Trigger_, StateImpl<_State_, _Trigger_>> {}
}
