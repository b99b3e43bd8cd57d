/*
 * Holds every state keyed by its GetGameState value and switches between them. A switch exits the
 * current state. Only when that state invokes its exit callback is it destroyed and the new state
 * initialized and entered. With no current state, the new one is entered directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FSM
{
    public class FSMStateManager
    {
        public FSMStateBase CurrentState { get; private set; }

        public Dictionary<int, FSMStateBase> StateDic { get; private set; }

        public FSMStateManager(FSMStateBase[] states)
        {
            StateDic = new Dictionary<int, FSMStateBase>();
            for (int i = 0; i < states.Length; i++)
            {
                FSMStateBase state = states[i];
                // Two states that report the same key make Dictionary.Add throw, so each key must
                // be unique.
                StateDic.Add(state.GetGameState(), state);
            }
        }

        public void SwitchGameState(int state, IFSMStateParam param = null, System.Action callBack = null)
        {
            FSMStateBase newState;
            // An unknown key is ignored: nothing exits and no callback runs.
            if (StateDic.TryGetValue(state, out newState))
            {
                if (CurrentState != null)
                {
                    CurrentState.Exit(() =>
                    {
                        // This runs only if the old state calls its exit callback; until then
                        // CurrentState stays the old state.
                        CurrentState.Destroy();

                        CurrentState = newState;
                        CurrentState.Init(param);
                        CurrentState.Enter(callBack);
                    });
                    
                }
                else
                {
                    CurrentState = newState;
                    CurrentState.Init(param);
                    CurrentState.Enter(callBack);
                }
            }
        }

        public T GetCurrentState<T>() where T : FSMStateBase
        {
            return CurrentState as T;
        }
    }

}
