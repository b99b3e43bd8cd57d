/*
 * Loading panel driven by RefreshLoading events, whose first item is a progress from 0 to 1 and
 * whose second is a status text. Progress sets the bar fill and slides the head icon along the
 * bar, and a value of exactly 1 plays the head's completion animation. Unless the panel is opened
 * with onlyPro, it hides the text and steps through Images once per 1000 timer tick.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UILoading : UIPanelBase
    {
        public class Param : UIParam
        {
            public bool onlyPro;
            public Param(bool onlyPro = false)
            {
                this.onlyPro = onlyPro;
            }
        }

        public Image Progress;
        public Text ProTxt;
        public Image[] Images;

        public Spine.Unity.SkeletonGraphic head;

        int refreshTimer = -1;
        float StartPoint = -363;
        float EndPoint = 271;
        bool onlyPro = false;
        public RectTransform HeadIcon;

        protected override void OnAddListener()
        {
            base.OnAddListener();
            Trunk.EventMgr.AddListener(ClientEventCode.RefreshLoading, OnRefreshLoading);
        }

        protected override void OnRemoveListener()
        {
            base.OnRemoveListener();
            Trunk.EventMgr.RemoveListener(ClientEventCode.RefreshLoading);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            if(param != null)
            {
                onlyPro = (param as Param).onlyPro;
            }
            Progress.fillAmount = 0;
            refreshHead(Progress.fillAmount);
            if (!onlyPro)
            {
                _refreshContent();
                ProTxt.gameObject.SetActive(false);
            }
            else
            {
                ProTxt.gameObject.SetActive(true);
            }
        }

        void ShowContent(int index)
        {
            if (index > 0)
            {
                Images[index - 1].gameObject.SetActive(false);
            }
            Images[index].gameObject.SetActive(true);
        }

        /// <summary>
        /// Shows Images[0], then on each tick hides the current image and shows the next, stopping
        /// once the last is shown. With three images it stops on the second tick, at index 2.
        /// </summary>
        void _refreshContent()
        {
            int index = 0;
            ShowContent(index);
            refreshTimer = Trunk.TimerMgr.DoLoop(1000, () =>
            {
                ShowContent(++index);
                if (index >= Images.Length - 1)
                {
                    Trunk.TimerMgr.ClearTimer(refreshTimer);
                }
            });
        }

        private void OnRefreshLoading(object[] objs)
        {
            // The value goes through ToString, so both a float progress and the int 1 sent by
            // callers parse.
            float pro = float.Parse(objs[0].ToString());
            Progress.fillAmount = pro;
            refreshHead(Progress.fillAmount);
            ProTxt.text = objs[1].ToString();
            if (pro == 1)
            {
                head.AnimationState.SetAnimation(0, "dazhong", false);
            }
        }

        void refreshHead(float x)
        {
            // Maps x linearly from StartPoint to EndPoint: x = 0.5 gives -363 + 634 × 0.5 = -46.
            HeadIcon.anchoredPosition = new Vector2(StartPoint + (-StartPoint + EndPoint) * x, 0);
        }

        protected override void OnClose()
        {
            // The loop may still be running if the panel closes before the last image is shown.
            if (refreshTimer != -1)
            {
                Trunk.TimerMgr.ClearTimer(refreshTimer);
            }
            base.OnClose();
        }
    }
}
