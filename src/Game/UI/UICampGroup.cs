/*
 * Hall tab for the camp. On Enter it loads the camp atlas, places a Spine model for each fight
 * card into slot images, and fills level, stats, upgrade costs and fight value. It then listens
 * for camp level-up and camp-skill events, and Exit clears the atlas and removes those listeners.
 * OnClickLevelUp checks coin, brick and a level cap of 40, spends resources, refreshes, and opens
 * the level-up panel with the old values. Models are cached per Solider and reparented rather than
 * recreated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using System;
using System.Linq;
using Game.Util;

namespace Game.UI
{
	public class UICampGroup : UIHallTab 
	{
        public Image[] Soliders;
        public Text LevelTxt;
        public Text BloodTxt;
        public Text AttackTxt;
        public Text CoinTxt;
        public Text BrickTxt;
        public Text FightTxt;
        public UIHallPanel hallPanel;
        public Image skillImg;


        /// <summary>
        /// Slot images chosen for the current fight-card count; rebuilt on each RefreshCampSolider.
        /// </summary>
        List<Image> Used = new List<Image>();

        /// <summary>
        /// Spine models keyed by the card's Solider value. There is one per Solider, kept across
        /// refreshes and only hidden here, not returned to the pool.
        /// </summary>
        Dictionary<int, GameObject> ModelDic = new Dictionary<int, GameObject>();

        /// <summary>
        /// Rich-text prefixes for cost labels: red is used when the player holds less than the
        /// cost; enoughColor and blackColor are both black.
        /// </summary>
        string redColor = "<color=#FF0000>";
        string enoughColor = "<color=#000000>";
        string blackColor = "<color=#000000>";

        public override void Enter()
        {
            base.Enter();

            ResLoad.PutAtlas("UICampAtlas");
            this.UIGroupBack.sprite = Game.Util.ResLoad.GetSprite("UICampAtlas", "基地UI背景");

            RefreshCampSolider();
            RefreshInfo(null);
            // Listeners are added after the first RefreshInfo. _refreshSkill is then called
            // directly once so the skill icon is set on entry.
            Trunk.EventMgr.AddListener(ClientEventCode.LvUpCamp,RefreshInfo);
            Trunk.EventMgr.AddListener(ClientEventCode.OnCampSkillUsed, _refreshSkill);
            _refreshSkill(null);
        }

        public override void Exit()
        {
            ResLoad.ClearAtlas("UICampAtlas");
            Trunk.EventMgr.RemoveListener(ClientEventCode.LvUpCamp);
            Trunk.EventMgr.RemoveListener(ClientEventCode.OnCampSkillUsed);
            base.Exit();
        }

        void RefreshCampSolider()
        {
            List<CardInfo> fightCards = Singleton<HoldCardModel>.Ins.FightCards;

            Used.Clear();
            //奇怪 立绘不隐藏的话 会自带 显示
            foreach (var item in ModelDic)
            {
                item.Value.gameObject.SetActive(false);
            }

            // Slots by card count: 1 uses slot 0; 2 uses slots 1 and 2; 3 uses 0 to 2; 4 uses 1 to
            // 4; 5 uses all. Any other count leaves Used empty and shows no models.
            switch (fightCards.Count)
            {
                case 1:
                    Used.Add(Soliders[0]);
                    break;
                case 2:
                    Used.Add(Soliders[1]);
                    Used.Add(Soliders[2]);
                    break;
                case 3:
                    Used.Add(Soliders[0]);
                    Used.Add(Soliders[1]);
                    Used.Add(Soliders[2]);
                    break;
                case 4:
                    Used.Add(Soliders[1]);
                    Used.Add(Soliders[2]);
                    Used.Add(Soliders[3]);
                    Used.Add(Soliders[4]);
                    break;
                case 5:
                    Used = Soliders.ToList();
                    break;
                default:
                    break;
            }

            for (int i = 0; i < Used.Count; i++)
            {
                // Card i goes into Used[i], so the i-th fight card matches the i-th chosen slot.
                Card curCard= Trunk.ConfigMgr.GetCard(fightCards[i].Id);

                GameObject model=null;
                ModelDic.TryGetValue(curCard.Solider, out model);

                if (model!=null)
                {
                    model.transform.SetParent(Used[i].transform);
                }
                else
                {
                    // The first use of a Solider takes a model from the pool, scales it by screen
                    // height over 1440 and caches it.
                    model = Trunk.PoolMgr.GetObj($"Card_{curCard.Solider}");
                    var resolution = Screen.height / 1440f;
                    model.transform.localScale = Vector3.one * resolution;
                    model.transform.SetParent(Used[i].transform);
                    ModelDic.Add(curCard.Solider, model);
                }
                EffectTool.UIPlaySpine(model, "role_idle", true);
                model.transform.localPosition = new Vector3(0, -100, 0);
                model.gameObject.SetActive(true);
            }
        }

        void RefreshInfo(object[] objs)
        {
            LevelTxt.text = string.Format("等级:{0}", Singleton<CampModel>.Ins.CampInfo.Level);
            BloodTxt.text = Singleton<CampModel>.Ins.CampInfo.Blood.ToString();
            AttackTxt.text = Singleton<CampModel>.Ins.CampInfo.Attack.ToString();

            int needCoin = AttributeUtil.GetCampCostCoin(Singleton<CampModel>.Ins.CampInfo.Level);
            int totalCoin = Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue;
            // Shown as owned over needed, e.g. owning 900 against a cost of 1000 renders the 900
            // in red.
            CoinTxt.text =(totalCoin>=needCoin?enoughColor: redColor) + MathUtil.ConvertToKMBTQ(totalCoin)+"</color>/" + MathUtil.ConvertToKMBTQ(needCoin);

            int totalBrick = Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue;
            int needBrick = AttributeUtil.GetCampCostBrick(Singleton<CampModel>.Ins.CampInfo.Level);
            BrickTxt.text = (totalBrick>=needBrick?enoughColor: redColor) + MathUtil.ConvertToKMBTQ(totalBrick) + "</color>/" + MathUtil.ConvertToKMBTQ(needBrick);

            FightTxt.text = MathUtil.GetCampFight().ToString();

            // Raises UpdataFightValue after every redraw, including redraws triggered by the two
            // events.
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);
        }

        public void OnClickLevelUp()
        {
            int needCoin = AttributeUtil.GetCampCostCoin(Singleton<CampModel>.Ins.CampInfo.Level);
            int needBrick = AttributeUtil.GetCampCostBrick(Singleton<CampModel>.Ins.CampInfo.Level);

            // All three must hold: enough coin, enough brick, and a level below 40.
            if (needCoin<= Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue&&needBrick<= Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue&&Singleton<CampModel>.Ins.CampInfo.Level<40)
            {
                // Old level, blood and attack are read before LvUpCamp, so UICampLevelUp can show
                // them beside the new values.
                int oldLv = Singleton<CampModel>.Ins.CampInfo.Level;
                int oldBlood = Singleton<CampModel>.Ins.CampInfo.Blood;
                int oldAttack = Singleton<CampModel>.Ins.CampInfo.Attack;

                Singleton<CampModel>.Ins.LvUpCamp();

                Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue -= needBrick;
                Singleton<PlayerModel>.Ins.PlayerInfo.TotalCostBrick += needBrick;
                Singleton<PlayerModel>.Ins.UpdateCoin(-needCoin);
                RefreshInfo(null);

                //bi
                Trunk.BIMgr.LvUpAction("Base.Up", Singleton<CampModel>.Ins.CampInfo.Level);

                Trunk.PanelMgr.Open<UICampLevelUp>(new UICampLevelUp.Param(oldLv, oldBlood, oldAttack));
                Trunk.EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);
                hallPanel.RefreshCampLvUp();
                return;
            }

            // On failure, only one tip is shown, checked in order: level cap, then brick, then
            // coin.
            if (Singleton<CampModel>.Ins.CampInfo.Level>=40)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("据点已达最大等级..."));
            }
            else if (needBrick> Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("需要更多砖头..."));
            }
            else if (needCoin > Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("需要更多金币..."));
            }
        }

        void _refreshSkill(object[] objs)
        {
            // Uses the first camp skill marked used, and its ID picks the sprite campskill plus
            // that ID. RefreshInfo follows because skill upgrades spend coin.
            CampSkillInfo skillInfo = Singleton<CampSkillModel>.Ins.campSkillInfos.Find(a => a.used == true);
            this.skillImg.sprite = ResLoad.GetSprite("ItemIconAtlas", "campskill" + skillInfo.ID.ToString());
            skillImg.SetNativeSize();
            RefreshInfo(null);//技能升级花掉的金币
        }

        public void OnClickSkill()
        {
            Trunk.PanelMgr.Open<UICampSkill>();
        }
    }
}
