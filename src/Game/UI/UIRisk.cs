/*
 * Risk entry panel that shows the passed chapter stage and offers close, shop and start actions.
 * Close runs the caller's cancel callback before closing; start closes this panel and the hall
 * panel, then moves from the hall into the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIRisk : UIPanelBase
    {
        public class Param:UIParam
        {
            public Action cancelCallBack;
            public Param(Action cancelCallBack)
            {
                this.cancelCallBack = cancelCallBack;
            }
        }
        
        public Image nodeChapter1;

        public List<Sprite> sprites;

        public Text riskTxt;
        
        private Param _param;

        protected override void OnOpen()
        {
            base.OnOpen();
            _param = param as Param;

            // Shows the stage prefix followed by the passed chapter id, e.g. id 3 gives "阶段:3".
            riskTxt.text = "阶段:"+Trunk.Roguelike.PassedChapterId;
        }

        public void OnClickClose()
        {
            // Both null checks let the panel close even when opened without a Param or callback.
            _param?.cancelCallBack?.Invoke();
            Trunk.PanelMgr.Close<UIRisk>();
        }

        public void OnClickShop()
        {
            // Opens the shop with no param; the second argument is false.
            Trunk.PanelMgr.Open<UIRiskShop>(null,false);
        }

        public void OnClickEnterRoguelike()
        {
            Trunk.PanelMgr.Close<UIRisk>();
            Trunk.PanelMgr.Close<UIHallPanel>();
            // Starts the risk chapter and passes PassedChapterId so play continues from the stage
            // shown in riskTxt.
            Trunk.HallToGame(ChapterUtil.RiskChapterId,Trunk.Roguelike.PassedChapterId);
        }
    }
}
