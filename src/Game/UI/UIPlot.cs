/*
 * Dialogue panel that walks through a queue of plot lines, one per click. Each line sets the text
 * and one role portrait. When the queue runs out the panel closes, and OnClose runs the caller's
 * callback.
 */
using System;
using System.Collections.Generic;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIPlot : UIPanelBase
    {
        public Text Content;
        public Image LeftRole;
        public Image RightRole;
        public GameObject NextObj;
        
        private Queue<Plot> _plotQueue =new Queue<Plot>();
  
        public class Param : UIParam
        {
            public Queue<Plot> plotQueue;

            public Action callBack;

            public Param(Queue<Plot> plotQueue,Action callBack)
            {
                this.plotQueue = plotQueue;
                this.callBack = callBack;
            }
        }
        
        protected override void OnOpen()
        {
            base.OnOpen();
            // Takes the caller's Queue object itself, so each Dequeue below also empties the
            // caller's queue.
            _plotQueue = (param as Param).plotQueue;
            _refreshPlot();
        }

        public void OnClickPlot()
        {
            _refreshPlot();
        }

        private void _refreshPlot()
        {
            // An empty queue closes the panel at once, including when it opens empty.
            if (_plotQueue.Count > 0)
            {
                Plot plot = _plotQueue.Dequeue();
                
                Content.text = plot.talk;
                // pos 1 draws the left portrait and any other value draws the right one, but the
                // right one is only shown for pos 0, so any pos other than 0 or 1 shows no
                // portrait.
                if (plot.pos == 1)
                {
                    LeftRole.sprite = ResLoad.GetSprite("CommonAtlas", plot.role);
                    LeftRole.SetNativeSize();
                }
                else
                {
                    RightRole.sprite = ResLoad.GetSprite("CommonAtlas", plot.role);
                    RightRole.SetNativeSize();
                }

                RightRole.gameObject.SetActive(plot.pos == 0);
                LeftRole.gameObject.SetActive(plot.pos == 1);

                // The next marker is shown only while further lines remain after this one.
                NextObj.SetActive(_plotQueue.Count > 0);
            }
            else
            {
                Trunk.PanelMgr.Close<UIPlot>();
            }
        }

        protected override void OnClose()
        {
            (param as Param).callBack?.Invoke();
            base.OnClose();
        }
    }
}
