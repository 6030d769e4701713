/*
 * Holds one state of a finite state machine: its enter and exit callbacks and a map from trigger
 * to next state. Each configuring method returns the same instance, so a state can be set up in
 * one chained expression.
 */
using System;
using System.Collections.Generic;
namespace FiniteStateMachine {
    /**
     * _State_ 와 _Trigger_는 값 타입이어야 한다.
     */
    public class StateImpl<_State_, _Trigger_> {
        public StateImpl() {
            transition = new Dictionary<_Trigger_, _State_>();
        }
        public StateImpl<_State_, _Trigger_> OnEnter(Action _onEnter) {
            onEnter = _onEnter;
            return this;
        }
        public StateImpl<_State_, _Trigger_> OnExit(Action _onExit) {
            onExit = _onExit;
            return this;
        }
        public StateImpl<_State_, _Trigger_> Permit(
            _Trigger_ _trigger,
            _State_ _state
            ) {
            // Indexer assignment, so permitting the same trigger twice keeps only the later target
            // instead of throwing.
            transition[_trigger] = _state;
            return this;
        }

        public _State_ state {
            get;
            protected internal set;
        }

        public Dictionary<_Trigger_, _State_> transition {
            get;
            internal set;
        }

        /// <summary>
        /// Defaulting to a no-op lets callers invoke the callbacks without a null check.
        /// </summary>
        public Action onEnter = EmptyAction;
        public Action onExit = EmptyAction;

        private static void EmptyAction() { }
    }
}
