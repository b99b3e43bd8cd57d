/*
 * A soldier's state machine: one state object per ESoliderState (made on first use and kept, so
 * BeCtrl remembers the time left of a stun), entered with OnEnter(objs) after the old state's
 * OnExit. Switching to the state already current enters it again (a new stun refreshes it). A dead
 * soldier stays dead unless the switch is forced (force = true: the camp guardian reborn,
 * Solider_3001.ResetBorn).
 */
using System.Collections.Generic;

namespace Fight
{
    public class SoliderStateCtrl
    {
        private SoliderBase _owner;
        private Dictionary<ESoliderState, SoliderState> _states = new Dictionary<ESoliderState, SoliderState>();

        public SoliderState CurrentState { get; private set; }

        public SoliderStateCtrl(SoliderBase owner)
        {
            _owner = owner;
        }

        public void SwitchState(ESoliderState state)
        {
            SwitchState(state, null, false);
        }

        public void SwitchState(ESoliderState state, object[] objs)
        {
            SwitchState(state, objs, false);
        }

        public void SwitchState(ESoliderState state, object[] objs, bool force)
        {
            if (_owner.SoliderState == ESoliderState.Death && !force)
            {
                return;
            }
            SoliderState next = GetState(state);
            if (next == null)
            {
                return;
            }
            if (CurrentState != null)
            {
                CurrentState.OnExit();
            }
            CurrentState = next;
            CurrentState.OnEnter(objs);
        }

        public void OnUpdate()
        {
            if (CurrentState != null)
            {
                CurrentState.OnUpdate();
            }
        }

        private SoliderState GetState(ESoliderState state)
        {
            SoliderState result;
            if (_states.TryGetValue(state, out result))
            {
                return result;
            }
            switch (state)
            {
                case ESoliderState.Idle:
                    result = new SoliderState_Idle();
                    break;
                case ESoliderState.Attack:
                    result = new SoliderState_Attack();
                    break;
                case ESoliderState.HitBack:
                    result = new SoliderState_HitBack();
                    break;
                case ESoliderState.Skill:
                    result = new SoliderState_Skill();
                    break;
                case ESoliderState.Walk:
                    result = new SoliderState_Walk();
                    break;
                case ESoliderState.Death:
                    result = new SoliderState_Death();
                    break;
                case ESoliderState.BeCtrl:
                    result = new SoliderState_BeCtrl();
                    break;
                default:
                    return null;
            }
            result.Solider = _owner;
            _states.Add(state, result);
            return result;
        }
    }
}
