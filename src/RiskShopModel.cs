/*
 * Rolls and stores the adventure shop's six offers. Each offer first picks a category by weighted
 * roll, dropping categories whose systems are locked. A category builder then rolls quality or
 * variant and fills id, count and cost from the parallel tables below. MathUtil.GetOdds is used as
 * returning an index into the weight array it is given, so each cost and count table must line up
 * with its weight table.
 */
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家冒险商店数据管理
/// </summary>
public class RiskShopModel : Singleton<RiskShopModel>
{
    /// <summary>
    /// Category weights for types 1 to 4: card, coin item, equipment, skill.
    /// </summary>
    private int[] typeOdds = { 40, 25, 15, 20 };
    private int[] roleQualityOdds = { 40, 30, 30, 10 };
    private int[] roleCounts = { 10, 8, 5, 3 };
    private int[] roleCosts = { 200, 500, 1000, 2000 };
    private int[] coinTypeOdds = { 55, 35, 10 };
    private int[] coinCosts = { 200, 500, 1000 };
    private int[] equipTypeOdds = { 16, 28, 28, 28 };
    private int[] equipQualityOdds = { 40, 30, 20, 10 };
    private int[] weaponCosts = { 500, 1000, 3000, 6000 };
    private int[] otherCosts = { 200, 600, 1500, 4500 };
    private int[] skillOdds = { 35, 35, 30 };
    public RiskShopInfo RiskShopInfo;


    protected override void Init()
    {
        base.Init();
        //玩家属性初始化
        RiskShopInfo = Game.Trunk.SaveMgr.GetRiskShopInfo();
    }

    /// <summary>
    /// Replaces all six offers and saves. A daily reset (isZero) also restamps the day and clears
    /// the refresh count and time, while a manual refresh only records the refresh time.
    /// </summary>
    public void RefreshRiskShopInfo(bool isZero = false)
    {
        RiskShopInfo.RiskShopItems = new List<RiskShopItem>();
        for (int i = 0; i < 6; i++)
        {
            var item = GetRiskShopItem();
            RiskShopInfo.RiskShopItems.Add(item);
        }
        if (isZero)
        {
            RiskShopInfo.timeStemp = Game.Util.TimerUtil.GetTodayZeroSeconds();
            RiskShopInfo.refreshCount = 0;
            RiskShopInfo.timeRefresh = 0;
        }
        else
        {
            RiskShopInfo.timeRefresh = Game.Util.TimerUtil.GetNowSeconds();
        }
        Game.Trunk.SaveMgr.SetRiskShopInfo(RiskShopInfo);
    }

    public RiskShopItem GetRiskShopItem()
    {
        List<int> odds = new List<int>();
        List<int> types = new List<int> { 1, 2, 3, 4 };
        for (int i = 0; i < typeOdds.Length; i++)
        {
            odds.Add(typeOdds[i]);
        }

        // Index 3 is removed before index 2 so the second removal still hits type 3; with both
        // locks the roll is between types 1 and 2, weighted 40 and 25. In the other order type 4
        // would shift down, and RemoveAt(3) would fall outside the three-item lists.
        if (SysUtil.Ins.CampLock)
        {
            odds.RemoveAt(3);
            types.RemoveAt(3);
        }
        if (SysUtil.Ins.HeroLock)
        {
            odds.RemoveAt(2);
            types.RemoveAt(2);
        }

        var type = types[MathUtil.GetOdds(odds.ToArray())];
        switch (type)
        {
            case 1:
                return GetRiskShopRole();
            case 2:
                return GetRiskShopCoin();
            case 3:
                return GetRiskShopEquip();
            case 4:
                return GetRiskShopSkill();
        }
        // Not reached while types holds only 1 to 4.
        return default;
    }

    public RiskShopItem GetRiskShopRole()
    {
        RiskShopItem item = new RiskShopItem();
        var cards = Game.Trunk.ConfigMgr.CardData.Card;

        // Quality is 1 to 4 and indexes roleCounts and roleCosts; quality 3 sells 5 copies for
        // 1000. Config needs a card of the rolled quality, since the pick indexes the filtered
        // list.
        int quality = MathUtil.GetOdds(roleQualityOdds) + 1;
        List<int> ids = new List<int>();
        for (int i = 0; i < cards.Length; i++)
        {
            var card = cards[i];
            if (card.Quality == quality)
            {
                ids.Add(card.ID);
            }
        }
        item.id = ids[UnityEngine.Random.Range(0, ids.Count)];
        item.type = 1;
        item.quality = quality;
        item.count = roleCounts[quality - 1];
        item.cost = roleCosts[quality - 1];
        item.done = false;
        return item;
    }

    /// <summary>
    /// Six times the first reward of the passed chapter (ids offset by 1000), at least 1000: a
    /// reward of 120 gives 720, which is raised to 1000.
    /// </summary>
    private int _refreshGetCoin()
    {
        int num = Game.Trunk.ConfigMgr.GetChapterReward(PlayerModel.Ins.PlayerInfo.PassedChapter - 1000).rewardNum[0] * 6;
        num = Mathf.Max(1000, num);
        return num;
    }

    public RiskShopItem GetRiskShopCoin()
    {
        RiskShopItem item = new RiskShopItem();
        int type = MathUtil.GetOdds(coinTypeOdds) + 1;
        int id = 0;
        int num = 0;
        int quality = 0;
        switch (type)
        {
            case 1:
                id = 10001;
                quality = Game.Trunk.ConfigMgr.ItemData.ItemDic[id].Item_Quality;
                num = _refreshGetCoin();
                break;
            case 2:
                id = 10003;
                quality = Game.Trunk.ConfigMgr.ItemData.ItemDic[id].Item_Quality;
                num = 500;
                break;
            case 3:
                id = 10002;
                quality = Game.Trunk.ConfigMgr.ItemData.ItemDic[id].Item_Quality;
                // A quarter more than GetCampCostBrick at the current camp level, floored, and
                // never below 500.
                int cost = Mathf.FloorToInt(AttributeUtil.GetCampCostBrick(CampModel.Ins.CampInfo.Level) * 1.25f);
                num = Mathf.Max(500, cost);
                break;
        }
        item.id = id;
        item.type = 2;
        item.quality = quality;
        item.count = num;
        // Cost comes from the configured item quality, so these items need quality 1 to 3.
        item.cost = coinCosts[quality - 1];
        item.done = false;
        return item;
    }

    public RiskShopItem GetRiskShopEquip()
    {
        RiskShopItem item = new RiskShopItem();

        int type = MathUtil.GetOdds(equipTypeOdds) + 1;
        int quality = MathUtil.GetOdds(equipQualityOdds) + 1;

        // Weapons use their own price table; the other slots share otherCosts.
        int cost = type == 1 ? weaponCosts[quality - 1] : otherCosts[quality - 1];
        int id = 0;
        switch (type)
        {
            case 1:
                // Upper bounds are exclusive, so weapons span 9001 to 9017 and the other slots
                // span ten ids each.
                id = UnityEngine.Random.Range(9001, 9018);
                break;
            case 2:
                id = UnityEngine.Random.Range(9101, 9111);
                break;
            case 3:
                id = UnityEngine.Random.Range(9201, 9211);
                break;
            case 4:
                id = UnityEngine.Random.Range(9301, 9311);
                break;
        }

        item.id = id;
        item.type = 3;
        item.type2 = type;
        item.quality = quality;
        item.count = 1;
        item.cost = cost;
        item.done = false;
        return item;
    }

    /// <summary>
    /// A skill offer is one of three fixed items, two copies for 500.
    /// </summary>
    public RiskShopItem GetRiskShopSkill()
    {
        RiskShopItem item = new RiskShopItem();
        int type = MathUtil.GetOdds(skillOdds) + 1;
        int id = 0;
        int quality = 0;
        switch (type)
        {
            case 1:
                id = 40001;
                quality = Game.Trunk.ConfigMgr.ItemData.ItemDic[id].Item_Quality;
                break;
            case 2:
                id = 40002;
                quality = Game.Trunk.ConfigMgr.ItemData.ItemDic[id].Item_Quality;
                break;
            case 3:
                id = 40003;
                quality = Game.Trunk.ConfigMgr.ItemData.ItemDic[id].Item_Quality;
                break;
        }
        item.id = id;
        item.type = 4;
        item.quality = quality;
        item.count = 2;
        item.cost = 500;
        item.done = false;
        return item;
    }
}
