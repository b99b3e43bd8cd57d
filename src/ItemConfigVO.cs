/*
 * Declares three item row types, Item, CostItem and SkillItem, each with a holder of its rows as
 * an array and an ID-keyed dictionary. ItemTableData carries ItemData next to the untyped sheets
 * map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Item {
	public int ID;
	public string Item_Name;
	public string Item_Desc;
	public int Item_Type;
	public int Item_MaxValue;
	public string Item_Icon;
	public int Item_Quality;
	public int Item_MapId;
	public int Item_Weight;
}
public class ItemData
{
    //这张表的所有数据
    public Item[] Item;
    // 这张表以Id为key的字典
    public Dictionary<int, Item> ItemDic;

}

[Serializable]
public class CostItem {
	public int ID;
	public string Name;
	public string Desc;
	public int MaxValue;
	public string Icon;
}
public class CostItemData
{
    //这张表的所有数据
    public CostItem[] CostItem;
    // 这张表以Id为key的字典
    public Dictionary<int, CostItem> CostItemDic;

}

/// <summary>
/// SkillItem repeats CostItem's five columns exactly (ID, Name, Desc, MaxValue and Icon) as a
/// separate type.
/// </summary>
[Serializable]
public class SkillItem {
	public int ID;
	public string Name;
	public string Desc;
	public int MaxValue;
	public string Icon;
}
public class SkillItemData
{
    //这张表的所有数据
    public SkillItem[] SkillItem;
    // 这张表以Id为key的字典
    public Dictionary<int, SkillItem> SkillItemDic;

}

public class ItemTableData
{
    public Dictionary<string, object> sheets;
    public ItemData ItemData;
}
