/*
 * Declares the SevenReward and TimeReward rows with their array-and-dictionary holders, gathered
 * in RewardTableData beside an untyped sheets map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SevenReward {
	public int ID;
	public int GroupId;
	/// <summary>
	/// isDouble is an int column, not a bool.
	/// </summary>
	public int isDouble;
	public int[] RewardItems;
	public int[] RewardValues;
}
public class SevenRewardData
{
    //这张表的所有数据
    public SevenReward[] SevenReward;
    // 这张表以Id为key的字典
    public Dictionary<int, SevenReward> SevenRewardDic;

}

[Serializable]
public class TimeReward {
	public int ID;
	/// <summary>
	/// TimeReward spreads its reward data over four int arrays: Items, Values, MaxValues and
	/// ItemWeight. The class keeps no link between their lengths.
	/// </summary>
	public int[] Items;
	public int[] Values;
	public int[] MaxValues;
	public int[] ItemWeight;
	public int MaxTime;
}
public class TimeRewardData
{
    //这张表的所有数据
    public TimeReward[] TimeReward;
    // 这张表以Id为key的字典
    public Dictionary<int, TimeReward> TimeRewardDic;

}

public class RewardTableData
{
    public Dictionary<string, object> sheets;
    public SevenRewardData SevenRewardData;
    public TimeRewardData TimeRewardData;
}
