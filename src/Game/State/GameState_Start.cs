/*
 * Entry state keyed by TYPE 0. It opens the UILogin panel by name, and after a 1000 one-shot timer
 * it switches the FSM to the hot-update state. That switch closes UILogin through this state's
 * OnExit.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.UI;

namespace Game.State
{
    public class GameState_Start : FSM.FSMStateBase
    {
        public const int TYPE = 0;

        protected override void OnDestroy()
        {
            
        }

        protected override void OnEnter(Action callBack)
        {
            Trunk.PanelMgr.Open("UILogin", null, true);

            Trunk.TimerMgr.DoOnce(1000, () =>
            {
                Trunk.GameStateMgr.SwitchGameState(GameState_HotUpdate.TYPE, null, () => { });
            });
            
            // This runs at once, before the timer fires.
            callBack?.Invoke();
        }

        protected override void OnExit(Action callBack)
        {
            Trunk.PanelMgr.Close("UILogin");
            callBack?.Invoke();
        }

        protected override int OnGetState()
        {
            return TYPE;
        }

        protected override void OnInit(FSM.IFSMStateParam param)
        {

        }

        protected override void OnUpdate()
        {

        }
    }
}
