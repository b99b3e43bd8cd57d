/*
 * Failure screen for a lost fight. Opening it plays the "gamefailed" sound. Each button closes the
 * panel and then either restarts the game or returns to the hall, passing a different destination
 * string but always the "FailEnd" tag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIGameFailed : UIPanelBase
    {
        private Param _param;
        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            _param = param as Param;
            Trunk.SoundMgr.PlaySound("gamefailed");
        }

        public void OnClickBackHall()
        {
            Trunk.PanelMgr.Close<UIGameFailed>();
            Trunk.GameToHall("default", "FailEnd");
        }

        public void OnClickBackShop()
        {
            Trunk.PanelMgr.Close<UIGameFailed>();
            Trunk.GameToHall("shop", "FailEnd");
        }

        public void OnClickBackSolider()
        {
            Trunk.PanelMgr.Close<UIGameFailed>();
            Trunk.GameToHall("solider", "FailEnd");
        }

        public void OnClickRestart()
        {
            Trunk.PanelMgr.Close<UIGameFailed>();
            Trunk.RestartGame();
        }

        /// <summary>
        /// Carries the chapter, node and revive count of the failed run. rebornCount defaults to 0.
        /// </summary>
        public class Param : UIParam
        {
            public int chapterId;
            public int nodeId;
            public int rebornCount;

            public Param(int chapterId, int nodeId, int rebornCount = 0)
            {
                this.chapterId = chapterId;
                this.nodeId = nodeId;
                this.rebornCount = rebornCount;

            }
        }
    }
}
