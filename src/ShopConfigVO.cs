/*
 * Declares the shop sheets ShopItem, SummonCard, EquipReward and LuckyBag, each paired with a
 * holder of its rows as an array and an ID-keyed dictionary. ShopTableData carries all four
 * holders beside the untyped sheets map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ShopItem {
	public int ID;
	public string Name;
	public string Desc;
	public int Type;
	/// <summary>
	/// items and rewardCount are separate int arrays, as are RewardIds and RewardValues on
	/// LuckyBag. The row classes keep no link between each pair's lengths.
	/// </summary>
	public int[] items;
	public int[] rewardCount;
}
public class ShopItemData
{
    //这张表的所有数据
    public ShopItem[] ShopItem;
    // 这张表以Id为key的字典
    public Dictionary<int, ShopItem> ShopItemDic;

}

[Serializable]
public class SummonCard {
	public int ID;
	public int CommonOdd;
	public int HighOdd;
	public int LimitOdd;
}
public class SummonCardData
{
    //这张表的所有数据
    public SummonCard[] SummonCard;
    // 这张表以Id为key的字典
    public Dictionary<int, SummonCard> SummonCardDic;

}

[Serializable]
public class EquipReward {
	public int ID;
	public string Name;
	public int[] Odds;
}
public class EquipRewardData
{
    //这张表的所有数据
    public EquipReward[] EquipReward;
    // 这张表以Id为key的字典
    public Dictionary<int, EquipReward> EquipRewardDic;

}

[Serializable]
public class LuckyBag {
	public int ID;
	public int ChapterId;
	public int[] RewardIds;
	public int[] RewardValues;
}
public class LuckyBagData
{
    //这张表的所有数据
    public LuckyBag[] LuckyBag;
    // 这张表以Id为key的字典
    public Dictionary<int, LuckyBag> LuckyBagDic;

}

public class ShopTableData
{
    public Dictionary<string, object> sheets;
    public ShopItemData ShopItemData;
    public SummonCardData SummonCardData;
    public EquipRewardData EquipRewardData;
    public LuckyBagData LuckyBagData;
}
