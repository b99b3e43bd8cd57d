/*
 * Confirmation panel opened with a Param carrying text and an action. It shows the text; confirm
 * runs the action, then closes the panel, while cancel only closes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.Util;

namespace Game.UI
{
	public class UIAds : UIPanelBase 
	{
        private Param _param;

        public Text Content;

        protected override void OnOpen()
        {
            base.OnOpen();
            // Must be opened with a UIAds.Param, since the next line reads its Content.
            _param = param as Param;
            Content.text = _param.Content;
        }

        public void OnClickSure()
        {
            _param.CallBack?.Invoke();
            Trunk.PanelMgr.Close<UIAds>();
        }
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIAds>();
        }

        public class Param : UIParam
        {
            public string Content;
            public Action CallBack;

            public Param(string content, Action callBack)
            {
                this.Content = content;
                this.CallBack = callBack;
            }
        }
    }
}
