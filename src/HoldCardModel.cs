/*
 * Holds the player's owned cards and the subset placed in fight slots, keeping both lists, the
 * save and the player's fight value in step. Init loads saved cards, seeds one when none exist,
 * and rebuilds FightCards from the CardPot values. Adding or levelling a card refreshes its stats
 * through UpdateInfo. Every change saves the whole hand and fires an event so that other systems
 * update.
 */
using System;
using System.Collections.Generic;


public class HoldCardModel : Singleton<HoldCardModel>
{
   public List<CardInfo> HoldCards;
   public List<CardInfo> FightCards;

   protected override void Init()
   {
      base.Init();
      HoldCards = Game.Trunk.SaveMgr.GetHandCards();
      // An empty save gets one starting card, Id 3, placed in pot 1. Id is set before Lv because
      // Lv is read from Card.
      if (HoldCards.Count <= 0)
      {
         CardInfo itemInfo = new CardInfo();
         itemInfo.Id = 3;
         itemInfo.Lv = itemInfo.Card.Level;
         itemInfo.Count = 1;
         itemInfo.CardPot = 1;
         UpdateInfo(ref itemInfo);
         HoldCards.Add(itemInfo);
         Game.Trunk.SaveMgr.SaveHandCards(HoldCards);
      }
      
      // FightCards is rebuilt from CardPot: a card with pot 0 or more joins until five have
      // joined, and every later card gets pot -1. With pots 1 to 6, the first five join and the
      // sixth becomes -1. Negative-pot cards met before the limit are left alone.
      FightCards = new List<CardInfo>();
      int fightTotalCount = 0;
      for (int i = 0; i < HoldCards.Count; i++)
      {
         if (HoldCards[i].CardPot >= 0 && fightTotalCount < 5)
         {
            FightCards.Add(HoldCards[i]);
            fightTotalCount++;
         }
         else if (fightTotalCount >= 5)
         {
            HoldCards[i].CardPot = -1;
         }
      }
      Game.Trunk.SaveMgr.SaveHandCards(HoldCards);
      
   }


   /// <summary>
   /// Each id adds one copy. A new card starts at Count 1 with pot -1, so it is not fighting, while
   /// an owned card increments its Count. Duplicate ids increment repeatedly. Save, fight value,
   /// task state and the timer event follow once for the whole batch.
   /// </summary>
   public void UpdateCards(List<int> ids)
   {
      int i = 0;
      while (i < ids.Count)
      {
         var item = HoldCards.Find(a => a.Id == ids[i]);
         if (item == null)
         {
            item = new CardInfo();
            item.Id = ids[i];
            item.Lv = item.Card.Level;
            item.Count = 1;
            item.CardPot = -1;
            HoldCards.Add(item);
         }
         else
         {
            item.Count++;
         }
         UpdateInfo(ref item);
         i++;
      }
      //更新数据
      Game.Trunk.SaveMgr.SaveHandCards(HoldCards);
      // Fight value sums every held card, not only those in FightCards.
      PlayerModel.Ins.PlayerInfo.FightValue = GetHoldCardFight();
      Game.Trunk.SaveMgr.SavePlayerInfo(PlayerModel.Ins.PlayerInfo);
      TaskModel.Ins.UpdateTaskState();
      Game.Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshFightTimer);
   }

   /// <summary>
   /// CardInfo is compared with null elsewhere, so it is a reference type and the new stats land on
   /// the stored list entry.
   /// </summary>
   public void UpdateInfo(ref CardInfo info)
   {
      CardValue cardValue = DataUtil.GetCardValue(info.Id, info.Lv);
      info.Attack = cardValue.Attack;
      info.AttackExtra = cardValue.AttackLvAdd;
      info.Blood = cardValue.Blood;
      info.BloodExtra = cardValue.BloodLvAdd;
      info.Fight = cardValue.FightValue;
   }

   public void LvUpCard(int id, int cost)
   {
      // The id must be held. Lv is capped at 20, so 19 becomes 20 and 20 stays 20, and cost copies
      // are taken from Count.
      CardInfo item = HoldCards.Find(a => a.Id == id);
      item.Lv++;
      item.Lv = Math.Min(item.Lv, 20);
      item.Count -= cost;
      UpdateInfo(ref item);
      Game.Trunk.SaveMgr.SaveHandCards(HoldCards);
      PlayerModel.Ins.PlayerInfo.FightValue = GetHoldCardFight();
      Game.Trunk.SaveMgr.SavePlayerInfo(PlayerModel.Ins.PlayerInfo);
      TaskModel.Ins.UpdateTaskState();
      Game.Trunk.EventMgr.EventTrigger(ClientEventCode.CardLvUp, id);
   }

   public void PlayerLvUpUpdate()
   {
      // Recomputes stats for every held card at its current Lv.
      for (int i = 0; i < HoldCards.Count; i++)
      {
         var info = HoldCards[i];
         UpdateInfo(ref info);
      }
      TaskModel.Ins.UpdateTaskState();
      Game.Trunk.SaveMgr.SaveHandCards(HoldCards);
   }

   /// <summary>
   /// 获取战斗力
   /// </summary>
   /// <returns></returns>
   public int GetHoldCardFight()
   {
      int fightValue = 0;
      for (int i = 0; i < HoldCards.Count; i++)
      {
         fightValue += HoldCards[i].Fight;
      }
      return fightValue;
   }

   /// <summary>
   /// 上阵
   /// </summary>
   public void CardToFight(CardInfo card, int carPot)
   {
      //先下阵替换
      var item = HoldCards.Find(a => a.CardPot == carPot);
      // Whatever card holds this pot is moved out first. The new card's previous pot is simply
      // overwritten, which frees it.
      if (item != null)
      {
         item.CardPot = -1;
         FightCards.Remove(item);
      }
      //再加入
      card.CardPot = carPot;
      // Removing before adding keeps a card that is already fighting from appearing twice.
      FightCards.Remove(card);
      FightCards.Add(card);
      Game.Trunk.SaveMgr.SaveHandCards(HoldCards);
      Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdataFightValue);
   }

   public CardInfo GetHoldCard(int id)
   {
      // Returns the first match by Id, or null when none exists.
      return Singleton<HoldCardModel>.Ins.HoldCards.Find(a => a.Id == id);
   }
   
   public CardInfo GetFightCard(int id)
   {
      return Singleton<HoldCardModel>.Ins.FightCards.Find(a => a.Id == id);
   }
}
