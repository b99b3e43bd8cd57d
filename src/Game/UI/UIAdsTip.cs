/*
 * Ad prompt panel like UIAds, but its text is built from a usage count. The Param action runs on
 * confirm, before the panel closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.Util;

namespace Game.UI
{
	public class UIAdsTip : UIPanelBase 
	{
        private Param _param;

        public Text Content;

        protected override void OnOpen()
        {
            base.OnOpen();
            _param = param as Param;
            // Remaining uses are 3 minus Count, floored at 0: Count 1 shows 2/3, and Count 4 shows
            // 0/3.
            Content.text = $"观看广告回复体力50:{Math.Max(0, 3 - _param.Count)}/3";
        }

        public void OnClickSure()
        {
            _param.CallBack?.Invoke();
            Trunk.PanelMgr.Close<UIAdsTip>();
        }
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIAdsTip>();
        }

        public class Param : UIParam
        {
            public Action CallBack;
            public int Count;

            public Param(int count,Action callBack)
            {
                Count = count;
                this.CallBack = callBack;
            }
        }
    }
}
