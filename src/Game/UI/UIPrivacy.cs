/*
 * Privacy panel with a confirm button and an optional quit button. Param.showClose picks whether
 * one button is centered or two sit side by side. Cancel closes the panel and then runs the stored
 * callback; quit exits the application.
 */
using System;
using UnityEngine;

namespace Game.UI
{
    public class UIPrivacy : UIPanelBase
    {
        private Action callBack;
        public Transform sure;
        public Transform cancel;
        public class Param : UIParam
        {
            public Action callBack;
            public bool showClose;

            public Param(Action callBack,bool showClose = false)
            {
                this.callBack = callBack;
                this.showClose = showClose;
            }
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            callBack = (param as Param).callBack;

            // With showClose, the two buttons sit at x -155 and 155 on the same row, y -542.
            if ((param as Param).showClose)
            {
                sure.gameObject.SetActive(true);
                cancel.gameObject.SetActive(true);

                sure.localPosition = new Vector3(-155, -542, 0);
                cancel.localPosition = new Vector3(155f, -542, 0);
            }
            else
            {
                sure.gameObject.SetActive(true);
                
                // Alone, the sure button is centered at x 0 on the same row.
                sure.localPosition = new Vector3(0, -542, 0);
                cancel.gameObject.SetActive(false);
            }
        }

        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIPrivacy>();
            // Invoked after Close, so the callback runs with this panel already closed.
            callBack?.Invoke();
        }

        public void OnClickQuit()
        {
            Application.Quit();
        }
    }
}
