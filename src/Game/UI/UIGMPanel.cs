/*
 * Developer cheat panel. Each button handler reads its InputField, parses the text with int.Parse
 * and writes the value straight into the player, item, hero or card models. It then saves through
 * Trunk.SaveMgr or opens UIGetRewardNew to show what was granted. Handlers that take two values
 * expect the form "a,b" and do nothing unless the split gives exactly two parts. Empty fields are
 * ignored, but int.Parse throws on text it cannot read, and nothing here catches that. The only
 * state the handlers share is isShow, which controls whether GmContent is visible.
 */
using Game.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIGMPanel : UIPanelBase
    {
        public Toggle IsGm;
        public InputField PlayerLvInput;
        public Button PlayerLvBtn;
        public InputField ItemInput;
        public Button ItemBtn;
        public InputField EquipInput;
        public Button EquipBtn;
        public InputField ChapterUnLockInput;
        public Button ChapterUnLockBtn;
        public InputField CardInput;
        public Button CardBtn;
        public InputField EnergyInput;
        public InputField BossInput;
        public InputField MonsterIdInput;
        public InputField MonsterLvInput;
        public InputField MonsterCdInput;
        public InputField RateInput;
        public Button ChapterBtn;
        public GameObject GmContent;
        /// <summary>
        /// Starts false, so the first OnClickShowGM call shows GmContent.
        /// </summary>
        private bool isShow;

        protected override void OnOpen()
        {
            base.OnOpen();
        }

        public void OnClickShowGM()
        {
            isShow = !isShow;
            GmContent.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// Sets the player level, capped at 20, so an entry of 25 stores 20 and sets MaxLv. Lower
        /// values, including negatives, are stored as typed, and MaxLv is only ever set to true
        /// here, never cleared.
        /// </summary>
        public void OnClickLv()
        {
            if (string.IsNullOrEmpty(PlayerLvInput.text)) return;
            var lv = int.Parse(PlayerLvInput.text);
            lv = Mathf.Min(20, lv);
            Singleton<PlayerModel>.Ins.PlayerInfo.Lv = lv;
            if (lv == 20)
            {
                Singleton<PlayerModel>.Ins.PlayerInfo.MaxLv = true;
            }
            Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
            Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateExp, new object[] { true });
        }

        public void OnClickEnergy()
        {
            if (string.IsNullOrEmpty(EnergyInput.text)) return;
            var v = int.Parse(EnergyInput.text);
            Singleton<PlayerModel>.Ins.UpdateEnergy(v);
        }

        /// <summary>
        /// Expects "itemId,count", for example "1001,5". An unknown item id is rejected before
        /// anything is granted, which also keeps the ItemDic lookup below from throwing. The count
        /// goes to ItemModel.UpdateItem as given, and the item is then shown as a type 1 reward
        /// whose quality comes from the item config.
        /// </summary>
        public void OnClickItem()
        {
            if (string.IsNullOrEmpty(ItemInput.text)) return;
            var c = ItemInput.text.Split(',');
            if (c.Length != 2) return;
            var itemId = int.Parse(c[0]);
            var count = int.Parse(c[1]);
            if (!Trunk.ConfigMgr.ItemData.ItemDic.ContainsKey(itemId)) return;
            Singleton<ItemModel>.Ins.UpdateItem(new int[] { itemId }, new int[] { count }, false);
            List<RewardInfo> rewards = new List<RewardInfo>();
            RewardInfo info = new RewardInfo();
            info.itemid = itemId;
            info.count = count;
            var itemConfig = Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
            info.quality = itemConfig.Item_Quality;
            info.type = 1;
            rewards.Add(info);
            Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, null), false);
        }

        /// <summary>
        /// Expects "equipId,quality". The quality goes both to HeroModel.EquipGet and to the reward
        /// display. Type 2 makes UIGetRewardNew read the equip config and pick the frame by this
        /// quality, and that frame lookup only works for qualities 1 to 4.
        /// </summary>
        public void OnClickEquip()
        {
            if (string.IsNullOrEmpty(EquipInput.text)) return;
            var c = EquipInput.text.Split(',');
            if (c.Length != 2) return;
            var equipId = int.Parse(c[0]);
            var q = int.Parse(c[1]);
            if (Trunk.ConfigMgr.GetEquip(equipId) == null) return;
            Singleton<HeroModel>.Ins.EquipGet(equipId, q);

            List<RewardInfo> rewards = new List<RewardInfo>();
            RewardInfo info = new RewardInfo();
            info.itemid = equipId;
            info.count = 1;
            info.quality = q;
            info.type = 2;
            rewards.Add(info);
            Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, null), false);
        }

        /// <summary>
        /// Expects "chapter,node". Chapters 1 to 11 map to the ChapterDic keys 1001 to 1011, and
        /// other chapter numbers are ignored. The node must be a key of that chapter or 0. A node
        /// at or past the chapter's node count is stored one lower: with 5 nodes, 5 stores 4 while
        /// 3 stores 3.
        /// </summary>
        public void OnClickUnLockChapter()
        {
            if (string.IsNullOrEmpty(ChapterUnLockInput.text)) return;
            var c = ChapterUnLockInput.text.Split(',');
            if (c.Length != 2) return;
            var chapter = int.Parse(c[0]);
            var node = int.Parse(c[1]);
            if (chapter >= 1 && chapter <= 11)
            {
                chapter = 1000 + chapter;
                var chs = Singleton<ChapterUtil>.Ins.ChapterDic[chapter];
                if (chs.ContainsKey(node) || node == 0)
                {
                    Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter = chapter;
                    if (node >= chs.Count)
                    {
                        Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode = node - 1;
                    }
                    else
                    {
                        Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode = node;
                    }
                    Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
                }
            }
        }

        /// <summary>
        /// Expects "cardId,count" and sets the held count to exactly that value instead of adding
        /// to it. A card not yet held is created with Id assigned before its Card level is read,
        /// given CardPot -1, and appended to HoldCards. Afterwards the hand cards are saved and
        /// FightValue is recomputed from all held cards before player info is saved.
        /// </summary>
        public void OnClickCard()
        {
            if (string.IsNullOrEmpty(CardInput.text)) return;
            var c = CardInput.text.Split(',');
            if (c.Length != 2) return;
            var card = int.Parse(c[0]);
            var count = int.Parse(c[1]);
            var c1 = Singleton<HoldCardModel>.Ins.HoldCards.Find(a => a.Id == card);
            if (c1 == null)
            {
                c1 = new CardInfo();
                c1.Id = card;
                c1.Lv = c1.Card.Level;
                c1.Count = count;
                c1.CardPot = -1;
                Singleton<HoldCardModel>.Ins.HoldCards.Add(c1);
            }
            else
            {
                c1.Count = count;
            }
            Trunk.SaveMgr.SaveHandCards(Singleton<HoldCardModel>.Ins.HoldCards);
            Singleton<PlayerModel>.Ins.PlayerInfo.FightValue = Singleton<HoldCardModel>.Ins.GetHoldCardFight();
            Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
        }
    }
}
