/*
 * Declares the Monster row and the all-integer MonsterAttribute row, each with an
 * array-and-dictionary holder, and gathers them in MonsterTableData. MonsterData is also held by
 * CardTableData.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Monster {
	public int ID;
	public string Name;
	public string Desc;
	public string Icon;
	public int Reward;
}
public class MonsterData
{
    //这张表的所有数据
    public Monster[] Monster;
    // 这张表以Id为key的字典
    public Dictionary<int, Monster> MonsterDic;

}

[Serializable]
public class MonsterAttribute {
	public int ID;
	public int blood;
	public int attack;
	public int attackSpeed;
	public int defence;
	public int summoncd;
	public int summonCost;
	public int moveSpeed;
	/// <summary>
	/// attackDis is a single int here, unlike the float arrays used for attack distance on SoliderM
	/// and Soldier.
	/// </summary>
	public int attackDis;
	public int hit;
}
public class MonsterAttributeData
{
    //这张表的所有数据
    public MonsterAttribute[] MonsterAttribute;
    // 这张表以Id为key的字典
    public Dictionary<int, MonsterAttribute> MonsterAttributeDic;

}

public class MonsterTableData
{
    public Dictionary<string, object> sheets;
    public MonsterData MonsterData;
    public MonsterAttributeData MonsterAttributeData;
}
