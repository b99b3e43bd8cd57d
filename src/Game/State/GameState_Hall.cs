/*
 * Hall state, keyed by HallStateParam.TYPE. On enter it first applies the daily reset, then caches
 * the hall and common resources. After caching it registers atlases, starts the hall music and
 * opens the hall panel on the requested tab. Depending on the saved guide step and sign-in flag,
 * it then opens reward or guide panels before invoking the callback. On exit it unloads atlases
 * and cache, closes the hall panel and stops the music.
 */
using FSM;
using Game.UI;
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.State
{
    public class GameState_Hall : FSM.FSMStateBase
    {
        private HallStateParam hallParam;

        protected override void OnDestroy()
        {
            
        }

        protected override void OnEnter(Action callBack)
        {
            // the daily reset runs once a day (IsReset is the new-day test)
            if (Singleton<PlayerModel>.Ins.IsReset())
            {
                // The reset goes in this order: shop data, risk-shop info, then player info. The
                // player's day count is then raised and saved, and the seven-day sign flag is
                // saved as false.
                Singleton<ShopModel>.Ins.ResetShopData();
                Singleton<RiskShopModel>.Ins.RefreshRiskShopInfo(true);
                Singleton<PlayerModel>.Ins.PlayerInfo.Reset();
                Singleton<PlayerModel>.Ins.PlayerInfo.TotalDay++;
                Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo); 
                Trunk.SaveMgr.SaveSevenDaySign(false);
            }

            List<object> loadList = new List<object>();
            loadList.Add("hall");
            loadList.Add("common");

            ResCache.CacheRes(loadList, () =>
            {
                ResLoad.PutAtlas("CommonAtlas");
                ResLoad.PutAtlas("ItemIconAtlas");
                ResLoad.PutAtlas("HallAtlas");
                Trunk.SoundMgr.PlaySound("bgm_hall");
                Singleton<SysUtil>.Ins.Create();

                Trunk.PanelMgr.Open<UIHallPanel>(new UIHallPanel.HallParam(hallParam.tab), false);

                // The reward popups appear only when isInit is set and the guide step is 9 or
                // more.
                if (hallParam.isInit && Trunk.SaveMgr.GetGuideStep() >= 9)
                {
                    List<int> itemids = new List<int>();
                    MathUtil.GetChapterReward().TimeRewards.ForEach(a => itemids.Add(a.RewardId));//等待领取的挂机奖励
                    if (!Trunk.SaveMgr.GetSevenDaySign())
                    {
                        // While the sign-in is still open, the hand-up panel waits for the
                        // seven-day panel's callback. Otherwise it opens right away under the same
                        // test: there are pending time rewards and HandUp is not in LockSys.
                        Trunk.PanelMgr.Open<UISevenDayReward>(new UISevenDayReward.Param(() => {
                            if (itemids.Count > 0&&!Singleton<SysUtil>.Ins.LockSys.Contains((int)ESysCode.HandUp))
                            {
                                Trunk.PanelMgr.Open<UIHandUpGame>(null, false);
                            }
                        }), false);
                    }
                    else if(itemids.Count > 0 && !Singleton<SysUtil>.Ins.LockSys.Contains((int)ESysCode.HandUp))
                    {
                        Trunk.PanelMgr.Open<UIHandUpGame>(null, false);
                    }
                }
                // Steps 6 and 8 are tested separately. Step 8 also sets CardPot to -1 on held card
                // 2 before the guide opens.
                if(Trunk.SaveMgr.GetGuideStep() == 6)
                {
                    Trunk.PanelMgr.Open<UIGuidePanel>(null);
                }
                if(Trunk.SaveMgr.GetGuideStep() == 8)
                {
                    CardInfo cardInfo = Singleton<HoldCardModel>.Ins.HoldCards.Find(a => a.Id == 2);
                    if(cardInfo != null)
                    cardInfo.CardPot = -1;
                    Trunk.PanelMgr.Open<UIGuidePanel>(null);
                }


                callBack?.Invoke();
            });
        }

        protected override void OnExit(Action callBack)
        {
            
            ResLoad.ClearAtlas("CommonAtlas");
            ResLoad.ClearAtlas("HallAtlas");
            ResLoad.ClearAtlas("ItemIconAtlas");
            ResCache.Clear();
            Trunk.PanelMgr.Close<UIHallPanel>();
            Trunk.SoundMgr.StopMusic();
            callBack?.Invoke();
        }

        protected override int OnGetState()
        {
            return HallStateParam.TYPE;
        }

        protected override void OnInit(IFSMStateParam param)
        {
            hallParam = param as HallStateParam;
        }

        protected override void OnUpdate()
        {

        }
    }

    public class HallStateParam : FSM.IFSMStateParam
    {
        public const int TYPE = 2;

        public string tab;

        public bool isInit;

        /// <summary>
        /// The defaults give tab "default" with isInit false.
        /// </summary>
        public HallStateParam(string tab = "default" , bool  init = false)
        {
            this.tab = tab;
            this.isInit = init; 
        }
    }
}
