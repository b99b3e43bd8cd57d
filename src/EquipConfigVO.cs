/*
 * Declares the Equip row, whose one float array is ExtraParam1, and its array-plus-dictionary
 * holder. Also declares an EquipItemData holder of the same shape and EquipTableData, which
 * carries EquipData beside the sheets map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Equip {
	public int ID;
	public string Name;
	public string Desc1;
	public string Desc2;
	public string Icon;
	public int EquipType;
	public int Quaility;
	public int Odds;
	public int AttackType;
	public float[] ExtraParam1;
}
public class EquipData
{
    //这张表的所有数据
    public Equip[] Equip;
    // 这张表以Id为key的字典
    public Dictionary<int, Equip> EquipDic;

}

public class EquipItemData
{
    //这张表的所有数据
    public EquipItem[] EquipItem;
    // 这张表以Id为key的字典
    public Dictionary<int, EquipItem> EquipItemDic;

}

public class EquipTableData
{
    public Dictionary<string, object> sheets;
    public EquipData EquipData;
}
