/*
 * An item cell: quality frame, icon and count (shown when above 1). Show draws an item of the Item
 * table (hasGet marks a reward already taken); ShowReward draws an idle reward, which is an item
 * (10001-10003) or a piece of equipment of the given quality.
 */
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIItem : MonoBehaviour
    {
        public Image QualityImg;
        public Image IconImg;
        public Text CountTxt;
        public GameObject HasGetObj;

        private string[] _qualityTypes = new string[] { "hui", "bai", "cheng", "zuan" };

        public void Show(int id, int count, bool hasGet)
        {
            _show(id, count, -1, hasGet);
        }

        public void ShowReward(int id, int value, int quality)
        {
            _show(id, value, quality, false);
        }

        private void _show(int id, int count, int quality, bool hasGet)
        {
            Item item;
            string icon;
            if (Trunk.ConfigMgr.ItemData.ItemDic.TryGetValue(id, out item))
            {
                icon = item.Item_Icon;
                if (quality <= 0)
                {
                    quality = item.Item_Quality;
                }
            }
            else
            {
                icon = Trunk.ConfigMgr.GetEquip(id).Icon;
            }
            QualityImg.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_" + _qualityTypes[quality - 1]);
            IconImg.sprite = ResLoad.GetSprite("ItemIconAtlas", icon);
            CountTxt.text = count > 1 ? count.ToString() : "";
            HasGetObj.SetActive(hasGet);
        }
    }
}
