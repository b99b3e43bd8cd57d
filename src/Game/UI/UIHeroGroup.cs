/*
 * Runs the hero equipment tab. Enter loads the hero atlas, wires the four equipment-slot buttons,
 * subscribes to the equipment-update event, shows the hero's total blood and attack, dresses the
 * Spine model and slot icons for every slot, and fills the item list for the default tab. When an
 * equipment update arrives, the changed item's slot is redrawn, the item list is rebuilt for that
 * item's type, and the totals are recomputed. The item clones and the highlighted tab are state
 * shared by the tab clicks and the update handler. Exit removes the button listeners, the event
 * subscription and the atlas.
 */
using System.Collections.Generic;
using Game.Util;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Each Enter adds button and event listeners that Exit takes away again, so an Enter without a
    /// matching Exit leaves them attached.
    /// </summary>
    public class UIHeroGroup : UIHallTab
    {
        //当前主角页装备模型节点
        public Transform EquipCont;
        /// <summary>
        /// Spine graphics for each worn part. The slot drawing methods switch their skins and show
        /// or hide them; Wuqi_left and Wuqi_Right replace Wuqi for the two dual weapons.
        /// </summary>
        public SkeletonGraphic Head;
        public SkeletonGraphic Kuzi;
        public SkeletonGraphic Yifu;
        public SkeletonGraphic LHand;
        public SkeletonGraphic RHand;
        public SkeletonGraphic Wuqi;
        public SkeletonGraphic Wuqi_left;
        public SkeletonGraphic Wuqi_Right;
        public Text BloodTxt;
        public Text AttackTxt;

        /// <summary>
        /// Template cloned into EquipGroupCont once for every listed item; only its copies are
        /// shown in the list.
        /// </summary>
        public UIEquipItem EquipItem;
        public Transform EquipGroupCont;

        /// <summary>
        /// Tab image currently showing ChoseImg. It is null until the first OnClickBoxTab, which
        /// Enter calls.
        /// </summary>
        private Image _curChosedTab;

        public Sprite ChoseImg;
        public Sprite UnChoseImg;

        /// <summary>
        /// Selected on every Enter, and also when the empty weapon slot is clicked.
        /// </summary>
        public Image defaultTabImg;
        
        /// <summary>
        /// Each slot has an icon and a quality frame, hidden while the slot is empty or its
        /// EquuipId is outside the accepted range.
        /// </summary>
        public Image WuqiIcon;
        public Image WuqiQuality;
        public Image HeadTabImg;
        public Image HeadIcon;
        public Image HeadQuality;
        public Image UpTabImg;
        public Image UpIcon;
        public Image UpQuality;
        public Image DownTabImg;
        public Image DownIcon;
        public Image DownQuality;

        /// <summary>
        /// Scratch lists that _sortEquipItem refills on each rebuild; they hold item data, not UI
        /// clones.
        /// </summary>
        private List<EquipItemInfo> _equipItemsUnUsed = new List<EquipItemInfo>();
        private List<EquipItemInfo> _equipItemsUsed = new List<EquipItemInfo>();
        /// <summary>
        /// Clones now in the list area; every rebuild destroys all of them before creating new
        /// ones.
        /// </summary>
        public List<UIEquipItem> items = new List<UIEquipItem>();
        /// <summary>
        /// Indexed by Quality - 1, so Quality 1 to 4 map to entries 0 to 3; for example, Quality 3
        /// gives the sprite name "item_cheng".
        /// </summary>
        string[] _qualityTypes = new string[] {"hui","bai","cheng","zuan"};

        public override void Enter()
        {
            base.Enter();

            // The atlas is loaded before the background sprite is taken from it; Exit clears it
            // again.
            ResLoad.PutAtlas("UIHeroAtlas");
            UIGroupBack.sprite = ResLoad.GetSprite("UIHeroAtlas", "英雄UI背景");

            //装备卡牌点击事件
            for (var i = 0; i < EquipCont.childCount; i++)
            {
                // Copies the loop counter so each button's lambda keeps its own slot index;
                // capturing i directly would give every button the final value of i.
                int index = i;
                EquipCont.GetChild(i).GetComponent<Button>().onClick
                    .AddListener(() => { _onClickEquipCont(index); });
            }
            
            //装备信息
            Trunk.EventMgr.AddListener(ClientEventCode.UpdateHeroEquip, _onRefreshEquip);//更新玩家装备
            
            _onRefreshHeroAttribute();
            
            // Draws all four slots at once; later updates redraw only the slot of the changed
            // item.
            _usedEquipInit();//切换英雄页使用装备
            // Highlights the default tab and builds its item list, so _curChosedTab is set from
            // here on.
            OnClickBoxTab(defaultTabImg);//切换英雄页装备
        }
        
        public override void Exit()
        {
            ResLoad.ClearAtlas("UIHeroAtlas");
            //装备卡牌点击事件移除
            for (var i = 0; i < EquipCont.childCount; i++)
            {
                // Enter adds a fresh listener to each button on every visit, so clearing them here
                // keeps a click from firing once per past visit.
                EquipCont.GetChild(i).GetComponent<Button>().onClick.RemoveAllListeners();
            }
            //装备信息
            Trunk.EventMgr.RemoveListener(ClientEventCode.UpdateHeroEquip);
            
            base.Exit();
        }

        #region 刷新HeroAttribute
        private void _onRefreshHeroAttribute()
        {
            // Recomputes the totals first, so CurBlood and CurAttack are read after the
            // recomputation.
            HeroModel.Ins.RefreshHeroTotalAttribute();

            BloodTxt.text = HeroModel.Ins.HeroTotalAttribute.CurBlood.ToString();
            AttackTxt.text = HeroModel.Ins.HeroTotalAttribute.CurAttack.ToString();
        }
        #endregion
        
        #region 刷新装备道具
        //刷新装备信息
        private void _onRefreshEquip(object[] objs)
        {
            // The update event passes the changed item as its first argument; its EquipType picks
            // the slot to redraw.
            EquipItemInfo info = objs[0] as EquipItemInfo;

            // Types not listed here skip the slot redraw but still rebuild the list and the
            // totals.
            switch (info.EquipType)
            {
                case EHeroEquipType.WuQi:
                    _onRefreshWuqi();
                    break;
                case EHeroEquipType.Head:
                    _onRefreshHead();
                    break;
                
                case EHeroEquipType.UpEquip:
                    _onRefreshUp();
                    break;
                
                case EHeroEquipType.DownEquip:
                    _onRefreshDown();
                    break;
                
            }
            // The list is rebuilt for the changed item's type, whichever tab is highlighted; the
            // highlight itself stays as it is.
            _sortEquipItem(info.EquipType);
            _onRefreshHeroAttribute();
        }
        
        /// <summary>
        /// Rebuilds the item list for one equipment type. It destroys every previous clone, splits
        /// the matching entries of AllEquips into worn and unworn, and clones the template once per
        /// entry. For example, two worn and three unworn weapons give five clones, with the two
        /// worn ones first under EquipGroupCont.
        /// </summary>
        private void _sortEquipItem(EHeroEquipType equipType)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Destroy(items[i].gameObject);
            }
            
            // Emptied right after destroying, so the list never keeps references to destroyed
            // clones.
            items.Clear();
            
            _equipItemsUnUsed.Clear();
            _equipItemsUsed.Clear();

            for (int i = 0; i < HeroModel.Ins.HeroEquip.AllEquips.Count; i++)
            {
                EquipItemInfo info = HeroModel.Ins.HeroEquip.AllEquips[i];

                if (info.EquipType == equipType)
                {
                    if (info.IsEquip)
                    {
                        _equipItemsUsed.Add(info);
                    }
                    else
                    {
                        _equipItemsUnUsed.Add(info);
                    }
                }
            }
                
            _equipItemsUsed.Sort((a, b) => (int)a.EquipType - (int)b.EquipType);
            _equipItemsUnUsed.Sort((a, b) => (int)a.EquipType - (int)b.EquipType);
            
            // Worn items are cloned first, so sibling order puts them ahead of unworn ones.
            for (int j = 0; j < _equipItemsUsed.Count; j++)
            {
                // Each clone gets its item and this tab through RefreshEquip and is then
                // activated, whatever the template's own active state.
                UIEquipItem item = Instantiate(EquipItem.gameObject,EquipGroupCont).GetComponent<UIEquipItem>();
                item.RefreshEquip(_equipItemsUsed[j],this);
                items.Add(item);
                item.gameObject.SetActive(true);
            }
                
            for (int j = 0; j < _equipItemsUnUsed.Count; j++)
            {
                UIEquipItem item = Instantiate(EquipItem.gameObject,EquipGroupCont).GetComponent<UIEquipItem>();
                item.RefreshEquip(_equipItemsUnUsed[j],this);
                items.Add(item);
                item.gameObject.SetActive(true);
            }
        }
        
        //已使用道具初始化
        private void _usedEquipInit()
        {
            _onRefreshWuqi();
            _onRefreshHead();
            _onRefreshUp();
            _onRefreshDown();
        }
        #endregion

        #region 已使用装备按钮事件
        //主角装备页装备按钮点击事件
        private void _onClickEquipCont(int index)
        {
            // Child index 0 is the weapon slot, 1 head, 2 upper body and 3 lower body; any other
            // child index does nothing.
            switch (index)
            {
                //武器
                case 0:
                    _onClickWuQi();
                    break;
                //头饰
                case 1:
                    _onClickHead();
                    break;
                //上衣
                case 2:
                    _onClickUpEquip();
                    break;
                //裤子
                case 3:
                    _onClickDownEquip();
                    break;
            }
        }

        #region 武器
        //武器装备
        private void _onClickWuQi()
        {
            // With a weapon worn, its detail panel opens; otherwise the weapon tab is selected
            // instead. The head, upper and lower handlers below follow the same pattern with their
            // own tabs.
            if (HeroModel.Ins.HeroEquip.WuqiEquip != null)
            {
                Trunk.PanelMgr.Open<UIEquipDetail>(new UIEquipDetailParam(HeroModel.Ins.HeroEquip.WuqiEquip));
            }
            //若武器为空，自动切换至武器道具标签位
            else
            {
                OnClickBoxTab(defaultTabImg);
            }
        }

        /// <summary>
        /// Entry point used by Enter and the update handler; the drawing happens in _wuqiEquip.
        /// </summary>
        private void _onRefreshWuqi()
        {
            _wuqiEquip();
        }
        #endregion
        #region 头饰
        private void _onClickHead()
        {
            if (HeroModel.Ins.HeroEquip.HeadEquip != null)
            {
                Trunk.PanelMgr.Open<UIEquipDetail>(new UIEquipDetailParam(HeroModel.Ins.HeroEquip.HeadEquip));
            }
            //若头饰为空，自动切换至头饰标签位
            else
            {
                OnClickBoxTab(HeadTabImg);
            }
        }
        
        private void _onRefreshHead()
        {
            _headEquip();
        }
        #endregion
        #region 上衣
        private void _onClickUpEquip()
        {
            if (HeroModel.Ins.HeroEquip.UpEquip != null)
            {
                Trunk.PanelMgr.Open<UIEquipDetail>(new UIEquipDetailParam(HeroModel.Ins.HeroEquip.UpEquip));
            }
            //若上衣为空，自动切换至上衣标签位
            else
            {
                OnClickBoxTab(UpTabImg);
            }
        }
        
        private void _onRefreshUp()
        {
            _upEquip();
        }
        #endregion
        #region 裤子
        private void _onClickDownEquip()
        {
            if (HeroModel.Ins.HeroEquip.DownEquip != null)
            {
                Trunk.PanelMgr.Open<UIEquipDetail>(new UIEquipDetailParam(HeroModel.Ins.HeroEquip.DownEquip));
            }
            //若裤子为空，自动切换至裤子标签位
            else
            {
                OnClickBoxTab(DownTabImg);
            }
        }

        private void _onRefreshDown()
        {
            _downEquip();
        }
        #endregion

        /// <summary>
        /// equipId stays -1 when nothing is worn. Only ids 1 to 20 draw the model, icon and quality
        /// frame; any other value hides all weapon graphics and icons.
        /// </summary>
        private void _wuqiEquip()
        {
            int equipId = -1;

            if (HeroModel.Ins.HeroEquip.WuqiEquip != null)
            {
                equipId = HeroModel.Ins.HeroEquip.WuqiEquip.EquuipId;
            }

            if (equipId >= 1 && equipId <= 20)
            {
                // Ids 11 and 17 use a left and right skin pair instead of the single Wuqi graphic.
                // For example, id 11 sets wuqi11_youshou on Wuqi_Right and wuqi11_zuoshou on
                // Wuqi_left.
                if (equipId == 11 || equipId == 17)//判断是否是双武器
                {
                    Wuqi_left.gameObject.SetActive(true);
                    Wuqi_Right.gameObject.SetActive(true);

                    Wuqi_Right.Skeleton.SetSkin($"wuqi{equipId}_youshou");
                    Wuqi_left.Skeleton.SetSkin($"wuqi{equipId}_zuoshou");
                    
                    Wuqi.gameObject.SetActive(false);
                }
                else
                {
                    Wuqi_left.gameObject.SetActive(false);
                    Wuqi_Right.gameObject.SetActive(false);
                
                    Wuqi.Skeleton.SetSkin($"wuqi{equipId}");
                    Wuqi.gameObject.SetActive(true);
                }
                
                WuqiIcon.gameObject.SetActive(true);
                WuqiQuality.gameObject.SetActive(true);

                // The icon comes from the config entry found by the item's ID, while the skin
                // above uses EquuipId.
                Equip curEquip = Trunk.ConfigMgr.GetEquip(HeroModel.Ins.HeroEquip.WuqiEquip.ID);
                WuqiIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", curEquip.Icon);
                WuqiIcon.SetNativeSize();

                // Quality must be 1 to 4 for the index to stay inside _qualityTypes; Quality 1
                // gives item_hui.
                WuqiQuality.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_"+_qualityTypes[HeroModel.Ins.HeroEquip.WuqiEquip.Quality-1]);
                WuqiQuality.SetNativeSize();
            }
            else
            {
                Wuqi.gameObject.SetActive(false);
                Wuqi_left.gameObject.SetActive(false);
                Wuqi_Right.gameObject.SetActive(false);
                
                WuqiIcon.gameObject.SetActive(false);
                WuqiQuality.gameObject.SetActive(false);
            }

        }
        
        /// <summary>
        /// Same pattern as the weapon slot, but only ids 1 to 10 count and a single skin is used,
        /// e.g. id 4 gives toushi4.
        /// </summary>
        private void _headEquip()
        {
            int equipId = -1;

            if (HeroModel.Ins.HeroEquip.HeadEquip != null)
            {
                equipId = HeroModel.Ins.HeroEquip.HeadEquip.EquuipId;
            }

            if (equipId >= 1 && equipId <= 10)
            {
                Head.Skeleton.SetSkin($"toushi{equipId}");
                Head.gameObject.SetActive(true);
                
                HeadQuality.gameObject.SetActive(true);
                HeadIcon.gameObject.SetActive(true);

                Equip curEquip = Trunk.ConfigMgr.GetEquip(HeroModel.Ins.HeroEquip.HeadEquip.ID);
                HeadIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", curEquip.Icon);
                HeadIcon.SetNativeSize();

                HeadQuality.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_"+_qualityTypes[HeroModel.Ins.HeroEquip.HeadEquip.Quality-1]);
                HeadQuality.SetNativeSize();
            }
            else
            {
                Head.gameObject.SetActive(false);
                
                HeadQuality.gameObject.SetActive(false);
                HeadIcon.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Ids 1 to 10 dress three graphics from one id; for example, id 2 sets yifu2,
        /// yifu2_zuoshou and yifu2_youshou.
        /// </summary>
        private void _upEquip()
        {
            int equipId = -1;

            if (HeroModel.Ins.HeroEquip.UpEquip != null)
            {
                equipId = HeroModel.Ins.HeroEquip.UpEquip.EquuipId;
            }

            if (equipId >= 1 && equipId <= 10)
            {
                Yifu.Skeleton.SetSkin($"yifu{equipId}");
                LHand.Skeleton.SetSkin($"yifu{equipId}_zuoshou");
                RHand.Skeleton.SetSkin($"yifu{equipId}_youshou");

                Yifu.gameObject.SetActive(true);
                LHand.gameObject.SetActive(true);
                RHand.gameObject.SetActive(true);
                
                UpQuality.gameObject.SetActive(true);
                UpIcon.gameObject.SetActive(true);

                Equip curEquip = Trunk.ConfigMgr.GetEquip(HeroModel.Ins.HeroEquip.UpEquip.ID);
                UpIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", curEquip.Icon);
                UpIcon.SetNativeSize();

                UpQuality.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_"+_qualityTypes[HeroModel.Ins.HeroEquip.UpEquip.Quality-1]);
                UpQuality.SetNativeSize();
                
            }
            else
            {
                Yifu.gameObject.SetActive(false);
                // Without a valid upper item the body graphic is hidden, but both hands stay
                // visible with the kongbai skins.
                LHand.gameObject.SetActive(true);
                RHand.gameObject.SetActive(true);

                LHand.Skeleton.SetSkin("kongbai_zuoshou");
                RHand.Skeleton.SetSkin("kongbai_youshou");
                
                UpIcon.gameObject.SetActive(false);
                UpQuality.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Ids 1 to 10 set the kuzi skin, e.g. kuzi5; any other value hides the graphic, icon and
        /// quality frame.
        /// </summary>
        private void _downEquip()
        {
            int equipId = -1;

            if (HeroModel.Ins.HeroEquip.DownEquip != null)
            {
                equipId = HeroModel.Ins.HeroEquip.DownEquip.EquuipId;
            }

            if (equipId >= 1 && equipId <= 10)
            {
                Kuzi.Skeleton.SetSkin($"kuzi{equipId}");
                Kuzi.gameObject.SetActive(true);
                
                DownQuality.gameObject.SetActive(true);
                DownIcon.gameObject.SetActive(true);

                Equip curEquip = Trunk.ConfigMgr.GetEquip(HeroModel.Ins.HeroEquip.DownEquip.ID);
                DownIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", curEquip.Icon);
                DownIcon.SetNativeSize();

                DownQuality.sprite = ResLoad.GetSprite("ItemIconAtlas", "item_"+_qualityTypes[HeroModel.Ins.HeroEquip.DownEquip.Quality-1]);
                DownQuality.SetNativeSize();
                
            }
            else
            {
                Kuzi.gameObject.SetActive(false);
                
                DownIcon.gameObject.SetActive(false);
                DownQuality.gameObject.SetActive(false);
            }
        }
        #endregion

        #region 刷新道具区
        /// <summary>
        /// Resets the previous tab to UnChoseImg, highlights clickImg and rebuilds the list for the
        /// type chosen by the image's GameObject name.
        /// </summary>
        public void OnClickBoxTab(Image clickImg)
        {
            if (_curChosedTab != null)
            {
                _curChosedTab.sprite = UnChoseImg;
            }

            _curChosedTab = clickImg;
            _curChosedTab.sprite = ChoseImg;

            // Only the names wuqi, head, up and down rebuild the list; an image with any other
            // name is highlighted while the list keeps its old clones.
            switch (clickImg.name)
            {
                case "wuqi":
                    _sortEquipItem(EHeroEquipType.WuQi);
                    break;
                case "head":
                    _sortEquipItem(EHeroEquipType.Head);
                    break;
                case "up":
                    _sortEquipItem(EHeroEquipType.UpEquip);
                    break;
                case "down":
                    _sortEquipItem(EHeroEquipType.DownEquip);
                    break;
            }
        }
        #endregion
        
    }
    
}
