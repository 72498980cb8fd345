/*
 * A small state machine: states register under their GetStateID, SwitchState leaves the current
 * state (OnExit) and enters the next (OnEnter, which may switch again), OnUpdate and OnExecute go
 * to the current state. userData carries the owner that the states work on.
 */
using System.Collections.Generic;

public class FSMBase
{
    public object userData;

    public FSMState curState { get; private set; }

    Dictionary<object, FSMState> stateDic = new Dictionary<object, FSMState>();

    public void RegisterState(FSMState state)
    {
        stateDic[state.GetStateID()] = state;
    }

    public void SwitchState(object stateID)
    {
        FSMState next;
        if (!stateDic.TryGetValue(stateID, out next))
        {
            XDebug.LogError("FSMBase no state:" + stateID);
            return;
        }

        if (curState != null)
        {
            curState.OnExit(this);
        }
        curState = next;
        next.OnEnter(this);
    }

    public void OnUpdate()
    {
        if (curState != null)
        {
            curState.OnUpdate(this);
        }
    }

    public void OnExecute()
    {
        if (curState != null)
        {
            curState.OnExecute(this);
        }
    }
}

public abstract class FSMState
{
    public abstract object GetStateID();

    public virtual void OnEnter(FSMBase fsmBase)
    {
    }

    public virtual void OnUpdate(FSMBase fsmBase)
    {
    }

    /// <summary>
    /// What the state does when its owner's button is pressed.
    /// </summary>
    public virtual void OnExecute(FSMBase fsmBase)
    {
    }

    public virtual void OnExit(FSMBase fsmBase)
    {
    }
}
