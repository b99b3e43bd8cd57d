/*
 * The revive offer when the camp falls in a chapter fight. Giving up answers 0. Revive plays a
 * rewarded ad and answers 1 once it is watched; an ad that fails or is not watched to the end
 * answers 0, as giving up.
 */
using System;

namespace Game.UI
{
    public class UIReset : UIPanelBase
    {
        private Param _param;

        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            _param = param as Param;
        }

        public void OnClickGiveUp()
        {
            Trunk.PanelMgr.Close<UIReset>();
            _param.callBack?.Invoke(0);
        }

        public void OnClickRevive()
        {
            Trunk.PanelMgr.Close<UIReset>();
            Action giveUp = () => _param.callBack?.Invoke(0);
            Trunk.AdsMgr.ShowAd(() =>
            {
                _param.callBack?.Invoke(1);
            }, "Revive", giveUp, giveUp);
        }

        public class Param : UIParam
        {
            public Action<int> callBack;

            public Param(Action<int> callBack)
            {
                this.callBack = callBack;
            }
        }
    }
}
