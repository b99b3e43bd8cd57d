/*
 * Camp skill panel. On open it instantiates eight SkillItem entries for IDs 1 to 8, and each one
 * calls OnShowSkillDetail. The detail view fills name, level, description, cooldown and two
 * upgrade costs (coin item 10001 and a per-skill piece item) from CampSkillData at the current
 * level. Upgrading spends coin and pieces, raises Lv, saves all skill infos and raises
 * OnCampSkillUsed. Choosing a skill clears used on every skill, marks this one and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Util;

namespace Game.UI
{
    public class UICampSkill : UIPanelBase
    {
        public Transform SkillListCont;

        public GameObject SkillDetail;
        public Button DetailCancelBtn;

        public Text SkillName;
        public Text SkillLv;
        public Text SkillDesc;
        public Text SkillCD;
        public Image SkillIcon;

        public GameObject Used1;
        public GameObject Used2;

        public GameObject LvUpBtn;
        public GameObject UsedBtn;

        private CampSkillInfo _skillInfo;

        private List<CampSkillItem> campSkillItems = new List<CampSkillItem>();
        /// <summary>
        /// Quality suffixes are indexed by Item_Quality minus 1, so quality 1 gives item_hui and
        /// quality 4 gives item_zuan.
        /// </summary>
        private string[] _qualityTypes = new string[] { "hui", "bai", "cheng", "zuan" };

        private string blackColor = "<color=#0A0A0A>";
        private string greyColor = "<color=#808080>";
        private string greenColor = "<color=#1C9D44>";

        private CampSkill campSkill;

        protected override void OnOpen()
        {
            base.OnOpen();
            _initSkills();
        }

        void _initSkills()
        {
            for (int i = 0; i < 8; i++)
            {
                CampSkillItem item = UnityEngine.GameObject.Instantiate(ResCache.Get<GameObject>("SkillItem"), SkillListCont).GetComponent<CampSkillItem>();
                campSkillItems.Add(item);
                // Item i gets skill ID i + 1, which matches the campSkillItems[ID - 1] lookup in
                // OnClickLvUp.
                item.RefreshState(i + 1, (CampSkillInfo skillInfo) =>
                {
                    OnShowSkillDetail(skillInfo);
                });
            }
        }

        public void OnShowSkillDetail(CampSkillInfo skillInfo)
        {
            this._skillInfo = skillInfo;
            SkillDetail.SetActive(true);

            // When run, this listener removes all of the button's listeners, so the next detail
            // open adds a single listener again.
            DetailCancelBtn.onClick.AddListener(() =>
            {
                DetailCancelBtn.onClick.RemoveAllListeners();
                SkillDetail.gameObject.SetActive(false);
            });

            _refreshInfo();
            _refreshBtnState();
        }

        void _refreshInfo()
        {
            // Config arrays are indexed by Lv - 1, so level 1 reads element 0 of skill, skillCD,
            // upGold and upPrice.
            campSkill = Trunk.ConfigMgr.CampSkillData.CampSkillDic[_skillInfo.ID];

            SkillIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", "campskill" + _skillInfo.ID.ToString());

            SkillName.text = campSkill.skillName;
            SkillLv.text = string.Format("LV.{0}", _skillInfo.Lv);

            int skill = campSkill.skill[_skillInfo.Lv - 1];
            // In the description template, @ opens a black color tag, Value becomes this level's
            // skill number and $ closes the tag. For example, "@Value$" at level 2 with skill {10,
            // 20} becomes a colored 20.
            string desc = campSkill.skillDesc.Replace("@", blackColor);
            desc = desc.Replace("Value", skill.ToString());
            desc = desc.Replace("$", "</color>");
            SkillDesc.text = desc;

            SkillCD.text = string.Format("冷却:{0}秒", campSkill.skillCD[_skillInfo.Lv - 1]);
            
            var usedTr1_Quality = Used1.transform.GetChild(0).GetComponent<Image>();
            var usedTr1_Icon = Used1.transform.GetChild(1).GetComponent<Image>();
            var usedTr1_Count = Used1.transform.GetChild(2).GetComponent<Text>();
            
            int iId = 10001;
            int iCount = campSkill.upGold[_skillInfo.Lv - 1];
            Item iItem = Trunk.ConfigMgr.ItemData.ItemDic[iId];
            
            usedTr1_Quality.sprite = ResLoad.GetSprite("ItemIconAtlas","item_"+_qualityTypes[iItem.Item_Quality-1]);
            usedTr1_Icon.sprite = ResLoad.GetSprite("ItemIconAtlas",iItem.Item_Icon);
            usedTr1_Count.text = $"{iCount}";

            var usedTr2_Quality = Used2.transform.GetChild(0).GetComponent<Image>();
            var usedTr2_Icon = Used2.transform.GetChild(1).GetComponent<Image>();
            var usedTr2_Count = Used2.transform.GetChild(2).GetComponent<Text>();
            
            // Piece item IDs are 40000 plus the skill ID, so skill 3 uses item 40003.
            int sId = 40000+ _skillInfo.ID;
            int sCount = campSkill.upPrice[_skillInfo.Lv - 1];
            Item sItem = Trunk.ConfigMgr.ItemData.ItemDic[sId];
            
            usedTr2_Quality.sprite = ResLoad.GetSprite("ItemIconAtlas","item_"+_qualityTypes[sItem.Item_Quality-1]);
            usedTr2_Icon.sprite = ResLoad.GetSprite("ItemIconAtlas",sItem.Item_Icon);
            usedTr2_Count.text = $"{sCount}";
        }

        void _refreshBtnState()
        {
            // The used skill hides UsedBtn and centers LvUpBtn; otherwise both buttons show side
            // by side, 109 units from center.
            if (_skillInfo.used)
            {
                UsedBtn.gameObject.SetActive(false);
                LvUpBtn.transform.localPosition = new Vector3(0, -265, 0);
            }
            else
            {
                UsedBtn.gameObject.SetActive(true);
                LvUpBtn.transform.localPosition = new Vector3(-109, -265, 0);
                UsedBtn.transform.localPosition = new Vector3(109, -265, 0);
            }

        }

        public void OnClickLvUp()
        {
            int needCoin = campSkill.upGold[_skillInfo.Lv - 1];
            int needCount = campSkill.upPrice[_skillInfo.Lv - 1];

            // The skill array's length is the max level: at Lv 5 with 5 entries, no upgrade
            // happens. Checks run in order (max level, coin, pieces), and the first failure shows
            // one tip and returns.
            if (_skillInfo.Lv >= campSkill.skill.Length)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("已经最高等级..."));
                return;
            }

            if (needCoin > Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("金币不足..."));
                return;
            }

            if (needCount > _skillInfo.PieceCount)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("碎片不足..."));
                return;
            }

            // Coin goes through PlayerModel.UpdateCoin, while pieces are subtracted directly on
            // the CampSkillInfo; then all skill infos are saved.
            Singleton<PlayerModel>.Ins.UpdateCoin(-needCoin);
            _skillInfo.PieceCount -= needCount;

            _skillInfo.Lv = _skillInfo.Lv + 1;
            
            Trunk.SaveMgr.SetCampSkillInfo(Singleton<CampSkillModel>.Ins.campSkillInfos);

            // Opened after Lv is raised, since UICampSkillLvUp reads Lv - 1 as the previous level.
            // The OnCampSkillUsed event afterwards also makes UICampGroup redraw its coin text.
            Trunk.PanelMgr.Open<UICampSkillLvUp>(new UICampSkillLvUp.Param(_skillInfo.ID));
            _refreshInfo();
            campSkillItems[_skillInfo.ID - 1].RefreshLv();
            Trunk.EventMgr.EventTrigger(ClientEventCode.OnCampSkillUsed);
            
        }

        public void OnClickUsed()
        {
            // Only one skill is used at a time: every entry is cleared before this one is marked.
            for (int i = 0; i < Singleton<CampSkillModel>.Ins.campSkillInfos.Count; i++)
            {
                Singleton<CampSkillModel>.Ins.campSkillInfos[i].used = false;
            }
            this._skillInfo.used = true;
            Trunk.SaveMgr.SetCampSkillInfo(Singleton<CampSkillModel>.Ins.campSkillInfos);

            _refreshBtnState();

            Trunk.EventMgr.EventTrigger(ClientEventCode.OnCampSkillUsed);
        }

        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UICampSkill>();
        }
    }
}
