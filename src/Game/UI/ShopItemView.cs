/*
 * Shows one shop slot and runs its ad-rewarded purchase. For an unlocked slot, InitItem looks up
 * the item's ShopItemInfo in ShopModel and loads index-numbered sprites; a locked slot only shows
 * lock art and gets no listener, CurItem or ItemInfo. Clicking plays an ad, and its callback
 * records the purchase, grants equipment or configured items, runs the caller's callback and
 * redraws the count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Game.Util;

namespace Game.UI
{
	public class ShopItemView : MonoBehaviour 
	{
		public Image ItemBack;
		public Image ItemIcon;
        public Image ItemDesc;
		public Image ItemTitle;
		public Button ItemBtn;
        public Text ItemCount;
        public GameObject UnLockState;
        public GameObject LockState;
        public Image LockImg;
        /// <summary>
        /// Per-slot purchase limit, set to 5 in InitItem; the remaining count is TotalCount minus
        /// ItemInfo.buyCount.
        /// </summary>
        private int TotalCount;

        ShopItem CurItem;

        ShopItemInfo ItemInfo;

        public void InitItem(int index,ShopItem item,Action<ShopItemView> clickCallBack,bool isLock=false)
        {
            if (!isLock)
            {
                ItemBtn.onClick.AddListener(() => { OnClickItem(clickCallBack); });
                CurItem = item;
                ItemInfo = Singleton<ShopModel>.Ins.ItemInfos.Find(a => a.itemId == item.ID);
                TotalCount = 5;
                Refresh();
                // Sprite names end in the slot index, so index 2 loads itemBack2, ItemIcon2,
                // ItemDesc2 and ItemTitle2; SetNativeSize resizes each image to its sprite.
                ItemBack.sprite = ResLoad.GetSprite("UIShopAtlas", string.Format("itemBack{0}", index));
                ItemBack.SetNativeSize();
                ItemIcon.sprite = ResLoad.GetSprite("UIShopAtlas", string.Format("ItemIcon{0}", index));
                ItemIcon.SetNativeSize();
                ItemDesc.sprite = ResLoad.GetSprite("UIShopAtlas", string.Format("ItemDesc{0}", index));
                ItemDesc.SetNativeSize();
                ItemTitle.sprite = ResLoad.GetSprite("UIShopAtlas", string.Format("ItemTitle{0}", index));
                ItemTitle.SetNativeSize(); 
                UnLockState.SetActive(true);
                LockState.SetActive(false);
            }
            else
            {
                UnLockState.SetActive(false);
                LockState.SetActive(true);
                LockImg.sprite = ResLoad.GetSprite("UIShopAtlas", string.Format("itemLock{0}", index));
                LockImg.SetNativeSize();
            }
        }
        void Refresh()
        {
            // Remaining over total, e.g. buyCount 2 with TotalCount 5 renders 3/5.
            ItemCount.text = string.Format("免费次数:{0}/{1}", TotalCount - ItemInfo.buyCount, TotalCount);
        }

        public void OnClickItem(Action<ShopItemView> callBack)
        {
            // Once buyCount reaches TotalCount the click does nothing and no ad is shown.
            if (ItemInfo.buyCount < TotalCount)
            {
                Trunk.AdsMgr.ShowAd(() =>
                {
                    // Runs only when the ad manager invokes this callback. ShopModel is updated
                    // through SetItemInfo with the item ID before any reward is granted, and the
                    // Refresh at the end reads the updated info.
                    Singleton<ShopModel>.Ins.SetItemInfo(CurItem.ID);
                    // Type 1 grants equipment from MathUtil.GetEquipItemInfo(2): each piece is
                    // wrapped as a RewardInfo of type 2 and count 1 for the reward panel, then
                    // added to HeroModel. Other types look up the config ShopItem and pass its
                    // items and rewardCount to ItemModel.
                    if (CurItem.Type == 1)
                    {
                        //获取主公装备
                        List<EquipItemInfo> eqs = MathUtil.GetEquipItemInfo(2);
                        List<RewardInfo> rs = new List<RewardInfo>();
                        for (int i = 0; i < eqs.Count; i++)
                        {
                            var r = new RewardInfo();
                            r.itemid = eqs[i].ID;
                            r.quality = eqs[i].Quality;
                            r.type = 2;
                            r.count = 1;
                            rs.Add(r);
                        }

                        Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rs,null));
                        //加入装备进入仓库
                        Singleton<HeroModel>.Ins.EquipGet(eqs);
                    }
                    else
                    {
                        ShopItem item = null;
                        if (Trunk.ConfigMgr.ShopItemData.ShopItemDic.TryGetValue(CurItem.ID, out item))
                        {
                            Singleton<ItemModel>.Ins.UpdateItem(item.items, item.rewardCount,true);
                        }
                    }
                    callBack?.Invoke(this);
                    Refresh();
                }, "");
            }
        }
    }
}
