/*
 * Shows one equipment item's details from the UIEquipDetailParam passed on open. OnInit looks up
 * the config entry and the attribute data from HeroModel, fills the texts, quality frame and icon,
 * then sets the buttons through _onRefreshBtnState. Equipped items also get the upgrade section,
 * whose costs come from GetLvUpNeedCoinCount and GetLvUpNeedEquipCount, both keyed on quality.
 * Equip, unequip and upgrade each change HeroModel and then raise UpdateHeroEquip and
 * UpdataFightValue so other views can redraw. Equip and unequip close the panel, while upgrade
 * reruns OnInit to show the new quality.
 */
using System;
using Game;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Every click handler reads _itemInfo, so OnInit must have run with a UIEquipDetailParam
    /// before any button is used.
    /// </summary>
    public class UIEquipDetail : UIPanelBase
    {
        public Text Name;
        public Text Desc1;
        public Text Desc2;
        public Text AttackTxt;
        public Text BloodTxt;

        public Image Quality;
        public Image Icon;

        public GameObject FarTag;
        public GameObject LongTag;

        public Transform EquipBtn;
        public Transform UnEquipBtn;
        public GameObject Frame;

        private UIEquipDetailParam _param;
        private EquipItemInfo _itemInfo;
        private Equip _equip;
        private HeroAttributeData _attributeData;
        /// <summary>
        /// Indexed by Quality minus one, so OnInit needs Quality in 1..4; for example, Quality 2
        /// reads "bai" and builds the sprite name "item_bai".
        /// </summary>
        private string[] _qualityTypes = new string[] { "hui", "bai", "cheng", "zuan" };

        // 进阶
        public GameObject LvUpBtn;
        public Image NeedEquipIcon;
        public Text NeedEquipIconCount;
        public Text NeedCoinCount;
        public GameObject lvUpSign;

        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            // param is cast with as, so it must be a UIEquipDetailParam; the item info it carries
            // drives everything below.
            _param = param as UIEquipDetailParam;
            _itemInfo = _param.ItemInfo;
            _equip = Trunk.ConfigMgr.GetEquip(_itemInfo.ID);
            // The attack and blood shown come from HeroEquip.GetEquipAddAttribute, which is given
            // this item and the hero's base attribute.
            _attributeData = Singleton<HeroModel>.Ins.HeroEquip.GetEquipAddAttribute(_itemInfo, Singleton<HeroModel>.Ins.HeroBaseAttribute);
            Name.text = _equip.Name;
            Desc1.text = _equip.Desc1;
            Desc2.text = _equip.Desc2;
            // The frame around the second description is hidden when Desc2 is null or empty.
            Frame.gameObject.SetActive(!string.IsNullOrEmpty(_equip.Desc2));

            // When both values are positive, both rows show. When one is zero or below, its row's
            // parent is hidden and the other row's parent moves to x = -46 to sit alone. If both
            // are zero or below, the attack branch runs, so only blood shows.
            if (_attributeData.CurAttack > 0 && _attributeData.CurBlood > 0)
            {
                AttackTxt.text = _attributeData.CurAttack.ToString();
                BloodTxt.text = _attributeData.CurBlood.ToString();
            }
            else if (_attributeData.CurAttack <= 0)
            {
                AttackTxt.transform.parent.gameObject.SetActive(false);
                BloodTxt.text = _attributeData.CurBlood.ToString();
                BloodTxt.transform.parent.localPosition = new Vector3(-46f, 0f, 0f);
            }
            else if (_attributeData.CurBlood <= 0)
            {
                BloodTxt.transform.parent.gameObject.SetActive(false);
                AttackTxt.text = _attributeData.CurAttack.ToString();
                AttackTxt.transform.parent.localPosition = new Vector3(-46f, 0f, 0f);
            }

            var equip = Trunk.ConfigMgr.GetEquip(_itemInfo.ID);

            // For example, Quality 3 reads _qualityTypes[2] and loads "item_cheng" from
            // ItemIconAtlas; SetNativeSize then resizes the image to that sprite.
            Quality.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[_itemInfo.Quality - 1]);
            Quality.SetNativeSize();

            Icon.sprite = ResLoad.GetSprite("ItemIconAtlas", equip.Icon);
            Icon.SetNativeSize();

            // For equipped items this also fills the upgrade cost through RefreshLvUpInfo, which
            // reads _equip, so it runs after _equip is set.
            _onRefreshBtnState();

            // The tags apply only when EquipType is 1: AttackType 0 shows FarTag, 1 shows LongTag,
            // and any other value hides both.
            if (equip.EquipType != 1)
            {
                FarTag.SetActive(false);
                LongTag.SetActive(false);
            }
            else
            {
                FarTag.SetActive(equip.AttackType == 0);
                LongTag.SetActive(equip.AttackType == 1);
            }
        }

        /// <summary>
        /// Switches between the unequip and upgrade pair and a single equip button; when the item
        /// is not equipped, the equip button is moved to (0, -250).
        /// </summary>
        private void _onRefreshBtnState()
        {
            if (_itemInfo.IsEquip)
            {
                EquipBtn.gameObject.SetActive(false);
                UnEquipBtn.gameObject.SetActive(true);
                LvUpBtn.gameObject.SetActive(true);
                RefreshLvUpInfo();
            }
            else
            {
                LvUpBtn.gameObject.SetActive(false);
                EquipBtn.gameObject.SetActive(true);
                UnEquipBtn.gameObject.SetActive(false);
                EquipBtn.transform.localPosition = new Vector3(0f, -250f, 0f);
            }
        }

        /// <summary>
        /// Changes the model, closes this panel, then raises both events with the item so listeners
        /// redraw equipment and fight value; OnClickUnEquip follows the same order.
        /// </summary>
        public void OnClickEquip()
        {
            Singleton<HeroModel>.Ins.EquipUsed(_itemInfo);
            Trunk.PanelMgr.Close<UIEquipDetail>();
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateHeroEquip, _itemInfo);
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);
        }

        public void OnClickUnEquip()
        {
            Singleton<HeroModel>.Ins.EquipUnUsed(_itemInfo);
            Trunk.PanelMgr.Close<UIEquipDetail>();
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateHeroEquip, _itemInfo);
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);
        }

        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIEquipDetail>();
        }

        /// <summary>
        /// Quality 4 or above counts as top quality: the cost rows and the ready sign are hidden
        /// and nothing is computed. Otherwise the sign shows only when LvUpNeedEquips returned at
        /// least the needed count and CoinValue covers the coin cost.
        /// </summary>
        public void RefreshLvUpInfo()
        {
            if (_itemInfo.Quality >= 4)
            {
                NeedEquipIconCount.transform.parent.gameObject.SetActive(false);
                NeedCoinCount.transform.parent.gameObject.SetActive(false);
                lvUpSign.gameObject.SetActive(false);
                return;
            }
            NeedEquipIconCount.transform.parent.gameObject.SetActive(true);
            NeedCoinCount.transform.parent.gameObject.SetActive(true);

            var needCoin = GetLvUpNeedCoinCount();
            var needEquipCount = GetLvUpNeedEquipCount();
            var equips = Singleton<HeroModel>.Ins.LvUpNeedEquips(_itemInfo, needEquipCount);

            NeedCoinCount.text = needCoin.ToString();
            NeedEquipIconCount.text = "X" + needEquipCount.ToString();
            // The required-material icon is this equipment's own icon.
            NeedEquipIcon.sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", _equip.Icon);

            if (equips.Count >= needEquipCount && Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue >= needCoin)
            {
                lvUpSign.gameObject.SetActive(true);
            }
            else
            {
                lvUpSign.gameObject.SetActive(false);
            }
        }

        public void OnClickLvUp()
        {

            // Checks run in order (top quality, material count, coins), and the first failure
            // shows a tip and returns, so EquipLvUp runs only when all three pass.
            if (_itemInfo.Quality >= 4)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("已到最高品质..."));
                return;
            }

            var needCoin = GetLvUpNeedCoinCount();
            var needEquipCount = GetLvUpNeedEquipCount();
            var equips = Singleton<HeroModel>.Ins.LvUpNeedEquips(_itemInfo, needEquipCount);

            if (equips.Count < needEquipCount)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("装备不足..."));
                return;
            }

            if (Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue < needCoin)
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param("金币不足..."));
                return;
            }

            // EquipLvUp receives the material list found above and the coin cost.
            Singleton<HeroModel>.Ins.EquipLvUp(_itemInfo, equips, needCoin);
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateHeroEquip, _itemInfo);
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);
            // Rerunning OnInit with the stored param reads _itemInfo again, so the name,
            // attributes, quality sprite, buttons and costs are rebuilt from it.
            OnInit(param);//刷新进阶后的属性和品质
        }

        /// <summary>
        /// 进阶需要的装备数量
        /// </summary>
        /// <returns></returns>
        public int GetLvUpNeedEquipCount()
        {
            // Quality 1, 2 and 3 need 1, 2 and 3 items; any other quality returns 9999. Both
            // callers return before this for Quality 4 or more.
            switch (_itemInfo.Quality)
            {
                case 1:
                    return 1;
                case 2:
                    return 2;
                case 3:
                    return 3;
            }
            return 9999;//防止出现bug
        }

        /// <summary>
        /// 进阶需要的金币数量
        /// </summary>
        /// <returns></returns>
        public int GetLvUpNeedCoinCount()
        {
            // Quality 1 costs 500 coins, 2 costs 1000 and 3 costs 2000, each checked against
            // PlayerInfo.CoinValue; any other quality returns 9999.
            switch (_itemInfo.Quality)
            {
                case 1:
                    return 500;
                case 2:
                    return 1000;
                case 3:
                    return 2000;
            }
            return 9999;//防止出现bug
        }
    }

    /// <summary>
    /// Carries the item to UIEquipDetail.OnInit, which casts param back to this type.
    /// </summary>
    public class UIEquipDetailParam : UIParam
    {
        public EquipItemInfo ItemInfo;//装备信息

        public UIEquipDetailParam(EquipItemInfo ItemInfo)
        {
            this.ItemInfo = ItemInfo;
        }
    }
}
