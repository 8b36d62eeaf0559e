using System.Collections.Generic;
using Common.Managers.States;

namespace Common.Managers {
    /// <summary>
    /// A stack of states. The top one is the current state; the ones below it are frozen.
    /// </summary>
    public class StateMachineManager : Manager
    {
        private readonly List<IState> states = new List<IState>();

        public IState currentState
        {
            get { return states.Count > 0 ? states[states.Count - 1] : null; }
        }

        public override void Init()
        {
        }

        /// <summary>
        /// Finishes the current state and starts T in its place.
        /// </summary>
        public void SetState<T>(StartParameter parameter = null) where T : IState, new()
        {
            var top = currentState;
            if (top != null)
            {
                states.RemoveAt(states.Count - 1);
                top.FinishState();
            }
            StartNewState<T>(parameter);
        }

        /// <summary>
        /// Freezes the current state and starts T above it.
        /// </summary>
        public void PushState<T>(StartParameter parameter = null) where T : IState, new()
        {
            var top = currentState;
            if (top != null)
            {
                top.FreezeState();
            }
            StartNewState<T>(parameter);
        }

        /// <summary>
        /// Finishes the current state and unfreezes the one below it.
        /// </summary>
        public void PopState()
        {
            var top = currentState;
            if (top == null)
            {
                return;
            }
            states.RemoveAt(states.Count - 1);
            top.FinishState();
            if (currentState != null)
            {
                currentState.UnfreezeState();
            }
        }

        /// <summary>
        /// The state is on top before StartState runs, so it is the current state while it starts.
        /// </summary>
        private void StartNewState<T>(StartParameter parameter) where T : IState, new()
        {
            var state = new T();
            states.Add(state);
            state.StartState(parameter);
        }
    }
}
