/*
 * Declares row types for five chapter sheets: Chapter, ChapterLevel, ChapterReward, ChapterRisk
 * and ChapterRole. Each is paired with a holder that keeps its rows as an array and as a
 * dictionary keyed by ID, and ChapterTableData collects all five holders beside an untyped sheets
 * map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Chapter {
	public int ID;
	public string name;
	public string desc;
}
public class ChapterData
{
    //这张表的所有数据
    public Chapter[] Chapter;
    // 这张表以Id为key的字典
    public Dictionary<int, Chapter> ChapterDic;

}

[Serializable]
public class ChapterLevel {
	public int ID;
	/// <summary>
	/// Chapter and Level are the two columns ChapterLevel has that ChapterRisk lacks; otherwise
	/// both repeat this layout from backImg through extraParam2.
	/// </summary>
	public int Chapter;
	public int Level;
	public string backImg;
	public int TotalTime;
	public int bossId;
	public int blood;
	public int attack;
	public int[] summoner;
	public int[] summoncd;
	public int[] summonlv;
	public float Rate;
	public int[] rewardIds;
	public int[] rewardValues;
	public int[] extraParam1;
	public int[] extraParam2;
}
public class ChapterLevelData
{
    //这张表的所有数据
    public ChapterLevel[] ChapterLevel;
    // 这张表以Id为key的字典
    public Dictionary<int, ChapterLevel> ChapterLevelDic;

}

[Serializable]
public class ChapterReward {
	public int ID;
	public int[] rewardID;
	public int[] rewardNum;
	public string Txt;
}
public class ChapterRewardData
{
    //这张表的所有数据
    public ChapterReward[] ChapterReward;
    // 这张表以Id为key的字典
    public Dictionary<int, ChapterReward> ChapterRewardDic;

}

[Serializable]
public class ChapterRisk {
	public int ID;
	public string backImg;
	public int TotalTime;
	public int bossId;
	public int blood;
	public int attack;
	public int[] summoner;
	public int[] summoncd;
	public int[] summonlv;
	public float Rate;
	public int[] rewardIds;
	public int[] rewardValues;
	public int[] extraParam1;
	public int[] extraParam2;
	/// <summary>
	/// rewardIds1 and rewardValues1 are the columns ChapterRisk has that ChapterLevel lacks.
	/// </summary>
	public int[] rewardIds1;
	public int[] rewardValues1;
}
public class ChapterRiskData
{
    //这张表的所有数据
    public ChapterRisk[] ChapterRisk;
    // 这张表以Id为key的字典
    public Dictionary<int, ChapterRisk> ChapterRiskDic;

}

[Serializable]
public class ChapterRole {
	public int ID;
	/// <summary>
	/// ChapterRole holds a single rewardID per row, not the ID and count arrays that ChapterReward
	/// uses.
	/// </summary>
	public int rewardID;
}
public class ChapterRoleData
{
    //这张表的所有数据
    public ChapterRole[] ChapterRole;
    // 这张表以Id为key的字典
    public Dictionary<int, ChapterRole> ChapterRoleDic;

}

public class ChapterTableData
{
    /// <summary>
    /// Entries are typed object and must be cast by whoever reads them.
    /// </summary>
    public Dictionary<string, object> sheets;
    public ChapterData ChapterData;
    public ChapterLevelData ChapterLevelData;
    public ChapterRoleData ChapterRoleData;
    public ChapterRewardData ChapterRewardData;
    public ChapterRiskData ChapterRiskData;
}
