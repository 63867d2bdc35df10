using System;
using UnityEngine;
using StateMachines;

/// <summary>
/// Wraps a state machine over the enum T: each state is run by this component's T_Enter, T_Update
/// and T_Exit methods.
/// </summary>
public abstract class BaseFSM<T> : RunnableFSM where T : struct, IConvertible, IComparable
{
    private StateMachine<T> m_Fsm;

    protected StateMachine<T> fsm { get { return m_Fsm; } }

    protected abstract T startingState { get; }

    public override event OnFsmReturn fsmReturnedEvent;

    protected virtual void Awake()
    {
        m_Fsm = new StateMachine<T>(this);
    }

    /// <summary>
    /// Enters the starting state.
    /// </summary>
    public override void StartFSM()
    {
        m_Fsm.ChangeState(startingState);
    }
}
