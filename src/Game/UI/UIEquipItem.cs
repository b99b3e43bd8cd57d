/*
 * An equipment cell of the hero tab: quality frame, icon and a mark when worn. A tap opens the
 * equipment detail.
 */
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIEquipItem : MonoBehaviour
    {
        public Image QualityImg;
        public Image IconImg;
        public GameObject UsedTag;

        private EquipItemInfo _itemInfo;
        private string[] _qualityTypes = new string[] { "hui", "bai", "cheng", "zuan" };

        public void RefreshEquip(EquipItemInfo itemInfo, UIHeroGroup heroGroup)
        {
            _itemInfo = itemInfo;
            Equip equip = Trunk.ConfigMgr.GetEquip(itemInfo.ID);
            QualityImg.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[itemInfo.Quality - 1]);
            IconImg.sprite = ResLoad.GetSprite("ItemIconAtlas", equip.Icon);
            IconImg.SetNativeSize();
            UsedTag.SetActive(itemInfo.IsEquip);
        }

        public void OnClickEquip()
        {
            Trunk.PanelMgr.Open<UIEquipDetail>(new UIEquipDetailParam(_itemInfo));
        }
    }
}
