/*
 * Resource-check state. It opens the loading panel, starts a hot update of four bundles and
 * reports the outcome as RefreshLoading events. On HasDone or Success it loads InitScene after a
 * 1500 one-shot timer. On NetWorkError it only shows an error message, and any other result does
 * nothing.
 */
using FSM;
using System;
using System.Collections;
using UnityEngine;

namespace Game.State
{
    public class GameState_HotUpdate : FSM.FSMStateBase
    {
        public const int TYPE = 1;

        protected override void OnDestroy()
        {
            
        }

        protected override void OnEnter(Action callBack)
        {
            
            // The true flag makes PanelManager load this panel through ResCache.GetFromRes.
            Trunk.PanelMgr.Open<UI.UILoading>(new UI.UILoading.Param(),true);
            Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshLoading, new object [] { 0 ,"检查游戏资源！"});
            ResHotUpdateMgr.StartResHotUpdate(new ArrayList() { "hall", "fightui", "common", "chapter1001" }, (e) =>
            {
                if (e == EHotUpdateRes.NetWorkError)
                {
                    Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshLoading, new object[] { 0, "网络错误!资源加载失败" });
                }
                else
                {
                    if (e == EHotUpdateRes.HasDone || e == EHotUpdateRes.Success)
                    {
                        if (e == EHotUpdateRes.HasDone)
                        {
                            Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshLoading, new object[] { 1, "资源已经是最新!" });
                        }
                        else
                        {
                            Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshLoading, new object[] { 1, "资源更新完成100%" });
                        }
                        // Progress 1 has already been sent, so the loading panel's completion
                        // animation plays during this delay.
                        Trunk.TimerMgr.DoOnce(1500, () => {
                            Trunk.SceneMgr.LoadScene<InitScene>(new InitSceneParam("default", true));
                        });
                    }

                }
            });
            // The enter callback fires right after the update starts, not when it ends.
            callBack?.Invoke();
        }

        protected override void OnExit(Action callBack)
        {
            callBack?.Invoke();
        }

        protected override int OnGetState()
        {
            return TYPE;
        }

        protected override void OnInit(IFSMStateParam param)
        {
            
        }

        protected override void OnUpdate()
        {
            
        }
    }
}
