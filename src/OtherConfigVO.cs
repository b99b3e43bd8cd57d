/*
 * Declares the PlayerLevel and CardLevel rows, all of whose columns are ints, each paired with a
 * holder of its array and ID dictionary. OtherTableData carries both holders and an untyped sheets
 * map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerLevel {
	public int ID;
	public int Exp;
	public int Addation;
}
public class PlayerLevelData
{
    //这张表的所有数据
    public PlayerLevel[] PlayerLevel;
    // 这张表以Id为key的字典
    public Dictionary<int, PlayerLevel> PlayerLevelDic;

}

[Serializable]
public class CardLevel {
	public int ID;
	public int Exp;
	public int CostCard;
	public int CostCoin;
}
public class CardLevelData
{
    //这张表的所有数据
    public CardLevel[] CardLevel;
    // 这张表以Id为key的字典
    public Dictionary<int, CardLevel> CardLevelDic;

}

public class OtherTableData
{
    public Dictionary<string, object> sheets;
    public PlayerLevelData PlayerLevelData;
    public CardLevelData CardLevelData;
}
