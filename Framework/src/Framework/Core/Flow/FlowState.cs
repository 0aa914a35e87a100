/*
 * Generic state machine keyed by a struct id, usually an enum, where each state holds optional
 * enter, update and exit callbacks. The owner registers states with AddState, and the first one
 * added becomes the initial state; it then calls UpdateState once per frame. ChangeState only
 * records a pending target. The switch, with the old state's exit and the new state's enter,
 * happens at the start of the next UpdateState, which skips that frame's update callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Framework.Manager.Log;

namespace Framework.Core.Flow
{
    public class FlowState<STATE_ID> where STATE_ID : struct, System.IConvertible
    {
        public delegate void StateHandler();

        protected class _State
        {
            public STATE_ID id;
            public StateHandler OnEnter;
            public StateHandler OnUpdate;
            public StateHandler OnExit;
        }

        protected _State CurrentState = null;
        protected float CurrentStateDoingTime = 0;
        protected STATE_ID InitStateID;
        /// <summary>
        /// The default value of STATE_ID means no pending change, so that value can never work as a
        /// ChangeState target.
        /// </summary>
        protected STATE_ID NextStateID;
        protected Dictionary<STATE_ID, _State> AllState = new Dictionary<STATE_ID, _State>();

        public FlowState()
        {

        }

        public void UpdateState()
        {
            if (CurrentState == null)
            {
                // Lazy start: the first UpdateState enters the initial state; with no states
                // added, the dictionary lookup throws KeyNotFoundException.
                InitState();
            }

            if (CheckAndChangeStateInternal())
            {
                return;
            }

            if (CurrentState.OnUpdate != null)
            {
                CurrentState.OnUpdate.Invoke();
            }

            // Time is counted only on frames without a switch, and each switch sets it back to
            // zero.
            CurrentStateDoingTime += Time.deltaTime;
        }

        public void ChangeState(STATE_ID state_id)
        {
            NextStateID = state_id;

            if (AllState.ContainsKey(NextStateID) == false)
            {
                LogManager.LogError("not found next state name ,{0}", NextStateID.ToString());
            }
        }

        public void ResetStateNow()
        {
            // Re-enters the initial state at once; the current state's OnExit is not called and
            // CurrentStateDoingTime keeps its value.
            InitState();
        }

        public void AddState(STATE_ID state_id, StateHandler OnEnter, StateHandler OnUpdate, StateHandler OnExit)
        {
            if (AllState.ContainsKey(state_id))
            {
                LogManager.LogError("FlowController_State.AddState() : StateName is Already in");
                return;
            }

            _State new_state = new _State();
            new_state.id = state_id;
            new_state.OnEnter = OnEnter;
            new_state.OnUpdate = OnUpdate;
            new_state.OnExit = OnExit;
            AllState.Add(state_id, new_state);
            // Only the first added state becomes the initial one; later additions leave
            // InitStateID alone.
            if (AllState.Count == 1)
            {
                InitStateID = state_id;
            }
        }

        public bool CheckState(STATE_ID state_id)
        {
            // nullReference 
            if (CurrentState == null)
            {
                return false;
            }

            return CurrentState.id.Equals(state_id);
        }

        public float GetCurrentStateDoingTime()
        {
            return CurrentStateDoingTime;
        }

        private void InitState()
        {
            CurrentState = AllState[InitStateID];
            if (CurrentState.OnEnter != null)
            {
                CurrentState.OnEnter.Invoke();
            }
        }

        private bool CheckAndChangeStateInternal()
        {
            if (NextStateID.Equals(default(STATE_ID)))
            {
                return false;
            }

            if (CurrentState != null && CurrentState.OnExit != null)
            {
                CurrentState.OnExit.Invoke();
            }

            CurrentState = AllState[NextStateID];
            CurrentStateDoingTime = 0;
            NextStateID = default(STATE_ID);

            if (CurrentState.OnEnter != null)
            {
                CurrentState.OnEnter.Invoke();
            }

            return true;
        }
    }
}
