// Small replacement for the state machine library that BaseFSM wraps, written from what this
// project's scripts call; it is not the library. Each state T of a component has methods named
// T_Enter, T_Update and T_Exit, found whatever their access.
using System;
using System.Collections;
using UnityEngine;

namespace StateMachines
{
    public class StateMachine<T> where T : struct, IConvertible, IComparable
    {
        private readonly MonoBehaviour m_Component;
        private bool m_HasState;
        private T m_State;
        private IEnumerator m_Entering;
        private Coroutine m_EnterRoutine;

        public StateMachine(MonoBehaviour i_Component)
        {
            m_Component = i_Component;
            i_Component.gameObject.AddComponent<StateMachineRunner>().m_OnUpdate += Update;
        }

        /// <summary>
        /// The old state's Exit, then the new state's Enter. An Enter that returns IEnumerator runs
        /// as a coroutine, and the state's Update waits until it has ended.
        /// </summary>
        public void ChangeState(T i_State)
        {
            m_Component.StopCoroutine(m_EnterRoutine);
            m_Entering = null;
            m_EnterRoutine = null;
            if (m_HasState)
            {
                Call("Exit");
            }
            m_State = i_State;
            m_HasState = true;
            if (Call("Enter") is IEnumerator enter)
            {
                m_Entering = enter;
                Coroutine routine = m_Component.StartCoroutine(RunEnter(enter));
                if (m_Entering == enter)
                {
                    m_EnterRoutine = routine;
                }
            }
        }

        private IEnumerator RunEnter(IEnumerator i_Enter)
        {
            while (i_Enter.MoveNext())
            {
                yield return i_Enter.Current;
            }
            if (m_Entering == i_Enter)
            {
                m_Entering = null;
                m_EnterRoutine = null;
            }
        }

        private void Update()
        {
            if (m_HasState && m_Entering == null)
            {
                Call("Update");
            }
        }

        private object Call(string i_Step)
        {
            return m_Component.Send(m_State + "_" + i_Step);
        }
    }

    internal class StateMachineRunner : MonoBehaviour
    {
        internal event Action m_OnUpdate;

        private void Update()
        {
            m_OnUpdate?.Invoke();
        }
    }
}
