/*
 * Fight state of the FSM, keyed by FightStateParam.TYPE. On enter it caches the fight and chapter
 * resources, registers atlases, finds the scene's FightManager and builds the fight. Only after
 * the fight is built does it open the fight UI, close UILoading and invoke the enter callback. On
 * exit it releases atlases, cache, panels and pool, then calls back at once.
 */
using System.Collections.Generic;
using Game;
using Game.UI;
using Game.Util;
using UnityEngine;

namespace Game.State
{
    public class GameState_Fight : FSM.FSMStateBase
    {
        public Fight.FightManager FightMgr { get; private set; }

        private FightStateParam fightParam;

        public int ChapterId
        {
            get;
            private set;
        }

        protected override void OnDestroy()
        {
        }

        protected override void OnEnter(System.Action callBack)
        {
            List<object> loadList = new List<object>();
            loadList.Add("fightui");
            loadList.Add("fightcommon");
            loadList.Add("common");
            // The chapter bundle name follows the chapter id; for example, ChapterId 1001 gives
            // chapter1001.
            loadList.Add($"chapter{fightParam.ChapterId}");

            ResCache.CacheRes(loadList, () =>
            {
                ResLoad.PutAtlas("CommonAtlas");
                ResLoad.PutAtlas("ItemIconAtlas");
                ResLoad.PutAtlas("ChapterAtlas"); // the fight's readers (background, roguelike icons) use "ChapterAtlas"
                FightMgr = GameObject.FindObjectOfType<Fight.FightManager>();

                FightMgr.CreateFight(fightParam.ChapterId, fightParam.Node, () =>
                {
                    Trunk.PanelMgr.Open<UIFightPanel>(new FightUIParam(fightParam.ChapterId, fightParam.Node), false);
                    // A saved guide step of -1 also opens the guide panel over the fight.
                    if(Trunk.SaveMgr.GetGuideStep() == -1 )
                    {
                        Trunk.PanelMgr.Open<UIGuidePanel>(null);
                    }
                    Trunk.PanelMgr.Close("UILoading");
                    callBack?.Invoke();
                });
            }, null, false);

            
        }

        /// <summary>
        /// Clears the pool and rebuilds the fight for the same chapter and node. Open closes the
        /// existing fight panel before it opens a new one.
        /// </summary>
        public void RestartGame()
        {
            
            Trunk.PoolMgr.ClearPool();
            FightMgr.CreateFight(fightParam.ChapterId, fightParam.Node, () =>
            {
                Trunk.PanelMgr.Open<UIFightPanel>(new FightUIParam(fightParam.ChapterId, fightParam.Node), false);
            });

        }

        protected override void OnExit(System.Action callBack)
        {
            ResLoad.ClearAtlas("CommonAtlas");
            ResLoad.ClearAtlas("ItemIconAtlas");
            FightMgr.Clear();
            ResLoad.ClearAtlas("ChapterAtlas");
            ResCache.Clear();
            Trunk.PanelMgr.Close<UIFightPanel>();
            Trunk.PanelMgr.Close<UIRoguelikeList>();
            Trunk.PoolMgr.ClearPool();
            callBack?.Invoke();
        }

        protected override int OnGetState()
        {
            return FightStateParam.TYPE;
        }

        /// <summary>
        /// FSMStateManager runs OnInit before OnEnter, so fightParam is set by then. A param that
        /// is not a FightStateParam leaves it null, and the next line throws.
        /// </summary>
        protected override void OnInit(FSM.IFSMStateParam param)
        {
            fightParam = param as FightStateParam;
            ChapterId = fightParam.ChapterId;
        }

        protected override void OnUpdate()
        {

        }
    }

    public class FightStateParam : FSM.IFSMStateParam
    {
        public const int TYPE = 3;

        public int ChapterId;
        public int Node;

        public FightStateParam(int chapterId, int node)
        {
            this.ChapterId = chapterId;
            this.Node = node;
        }
    }
}
