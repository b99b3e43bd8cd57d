/*
 * Unlock notice panel. Init shows one of three icons chosen by unLockType, enables the back button
 * after a 2000 timer and closes the panel by itself 3000 after that. Whether closed by the timer
 * or by OnClickCancel, the panel hands the shown icon object to the caller's callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIUnLockSys : UIPanelBase
    {
        public class Param : UIParam
        {
            public Action<GameObject> callBack;
            public int unLockType;
            public Param(Action<GameObject> callBack = null, int unLockType = 1)
            {
                this.callBack = callBack;
                this.unLockType = unLockType;
            }
        }

        public Transform HeroIcon;
        public Transform HandUpIcon;
        public Transform CampIcon;

        public Button BackBtn;

        Transform unLockIcon;

        int closeTimer = -1;

        Action<GameObject> callBack;

        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            callBack = (param as Param).callBack;
            // unLockType 1, 2 and 3 select the hero, hand-up and camp icons.
            switch ((param as Param).unLockType)
            {
                case 1:
                    unLockIcon = HeroIcon;
                    break;
                case 2:
                    unLockIcon = HandUpIcon;
                    break;
                case 3:
                    unLockIcon = CampIcon;
                    break;
                default:
                    break;
            }
            unLockIcon.gameObject.SetActive(true);
            Trunk.TimerMgr.DoOnce(2000, () =>
            {
                BackBtn.interactable = true;
                closeTimer = Trunk.TimerMgr.DoOnce(3000, () =>
                {
                    BackBtn.interactable = false;
                    Trunk.PanelMgr.Close<UIUnLockSys>();
                });
            });
        }

        public void OnClickCancel()
        {
            // Stops the pending auto-close so it cannot fire after this manual close.
            Trunk.TimerMgr.ClearTimer(closeTimer);
            BackBtn.interactable = false;
            Trunk.PanelMgr.Close<UIUnLockSys>();
        }

        protected override void OnClose()
        {
            // This runs on every close path, so the callback gets the icon for both timer and
            // button closes.
            callBack?.Invoke(unLockIcon.gameObject);
            base.OnClose();
        }
    }
}
