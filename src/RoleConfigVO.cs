/*
 * Declares the Soldier and Hero rows, each with a holder of its rows as an array and an ID
 * dictionary. RoleTableData carries both holders plus an untyped sheets map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Soldier {
	public int ID;
	public string Talk;
	/// <summary>
	/// AttackSound and AttackVoice are string arrays here, whereas SoliderV keeps attackSound and
	/// attackVoice as single strings.
	/// </summary>
	public string[] AttackSound;
	public string[] AttackVoice;
	public string DeathSound;
	public int AttackType;
	public int AttackEffect;
	public int MoveSpeed;
	public int SummonCost;
	public int SummonCD;
	public int[] Skill;
	public int Blood;
	public int BloodGrow;
	public int Attack;
	public int AttackGrow;
	public float[] AttackDis;
	public int AttackSpeed;
	public int Defence;
	public float DefenceGrow;
	public float CritP;
	public float[] CritV;
}
public class SoldierData
{
    //这张表的所有数据
    public Soldier[] Soldier;
    // 这张表以Id为key的字典
    public Dictionary<int, Soldier> SoldierDic;

}

[Serializable]
public class Hero {
	public int ID;
	public string Name;
	public string Desc;
	public int Quality;
	public int Source;
	public int Type;
	public int AttackType;
	public int Speed;
	public int Cost;
	public int SummonCD;
	public int Skill;
	public int Blood;
	/// <summary>
	/// Hero's grow columns are all float, while Soldier uses int for BloodGrow and AttackGrow and
	/// float only for DefenceGrow.
	/// </summary>
	public float BloodGrow;
	public int Attack;
	public float AttackGrow;
	public int AttackSpeed;
	public int Defence;
	public float DefenceGrow;
}
public class HeroData
{
    //这张表的所有数据
    public Hero[] Hero;
    // 这张表以Id为key的字典
    public Dictionary<int, Hero> HeroDic;

}

public class RoleTableData
{
    public Dictionary<string, object> sheets;
    public SoldierData SoldierData;
    public HeroData HeroData;
}
