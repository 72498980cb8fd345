/*
 * Holds states keyed by id and keeps at most one current state, which OnUpdate forwards to on each
 * tick. GoState ends the current state before entering the new one, while RemoveState, Clear and
 * ResetState drop the current state without calling OnEnd. Every StateBase gets its Machine
 * back-reference from AddState, so states must be added before they try to switch state
 * themselves.
 */
using System.Collections.Generic;

namespace PrireLor.Common
{
    /// <summary>
    /// 状态机
    /// </summary>
    public class StateMachine<TKey>
    {
        private Dictionary<TKey, StateBase<TKey>> stateDic = new Dictionary<TKey, StateBase<TKey>>();

        private StateBase<TKey> curState;

        public TKey StateId
        {
            get
            {
                // With no current state this returns default(TKey), which can equal a real id such
                // as the first enum value.
                if (curState == null)
                {
                    return default(TKey);
                }

                return curState.Id;
            }
        }

        public StateBase<TKey> CurState
        {
            get
            {
                return curState;
            }
        }

        /// <summary>
        /// 添加一个状态
        /// </summary>
        /// <param name="state"></param>
        public void AddState(StateBase<TKey> state)
        {
            if (state == null)
            {
                return;
            }

            // A duplicate id is logged and ignored; the state already registered stays.
            if (stateDic.ContainsKey(state.Id))
            {
                if (XDebug.Active(LogHelper.SYS))
                {
                    XDebug.LogError("StateMachine Contains State:" + state.Id, LogHelper.SYS);
                }

                return;
            }

            state.Machine = this;
            stateDic[state.Id] = state;
        }

        public void RemoveState(StateBase<TKey> state)
        {
            RemoveState(state.Id);
        }

        public void RemoveState(TKey id)
        {
            if (stateDic.ContainsKey(id))
            {
                stateDic.Remove(id);
                // The current state is matched by hash code, and it is dropped without OnEnd.
                if (curState != null && StateId.GetHashCode() == id.GetHashCode())
                {
                    curState = null;
                }
            }
        }

        /// <summary>
        /// 清理状态机状态
        /// </summary>
        public void Clear()
        {
            stateDic.Clear();
            curState = null;
        }

        public void OnUpdate()
        {
            if (curState != null)
            {
                curState.OnUpdate();
            }
        }

        public void GoState(TKey id)
        {
            if (!stateDic.ContainsKey(id))
            {
                XDebug.LogError("StateMachine no state:" + id);

                return;
            }

            if (curState != null)
            {
                // Going to the state that is already current does nothing, so OnEnter is not
                // repeated.
                if (StateId.GetHashCode() == id.GetHashCode())
                {
                    return;
                }
                else
                {
                    curState.OnEnd();
                }
            }

            // curState is set before OnEnter, so StateId already reports the new id inside it.
            curState = stateDic[id];

            curState.OnEnter();
        }

        public void ResetState()
        {
            // OnEnd is not called here, and the next GoState enters even the same id again.
            curState = null;
        }
    }

    public class StateBase<T>
    {
        public StateMachine<T> Machine;
        public T Id;

        public StateBase(T id)
        {
            Id = id;
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnEnd()
        {
        }
    }

}
