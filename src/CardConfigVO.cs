/*
 * Declares the row types of the card sheets (Card, SoliderM, SoliderV) and the holders for those
 * rows. Each row class is a flat set of public fields marked [Serializable]. Each *Data holder
 * keeps the same rows both as an array and as a dictionary keyed by ID. CardTableData gathers
 * those holders, plus MonsterData from the monster sheets and an untyped sheets map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Card {
	public int ID;
	public string Name;
	public string Desc;
	public string Icon;
	public int Quality;
	public int Source;
	public int Level;
	public int Type1;
	public int Type2;
	public int Solider;
	public int State;
}
public class CardData
{
    //这张表的所有数据
    public Card[] Card;
    // 这张表以Id为key的字典
    public Dictionary<int, Card> CardDic;

}

[Serializable]
public class SoliderM {
	public int ID;
	public int attackType;
	public int Quality;
	public int Type2;
	public int moveSpeed;
	public int summonCost;
	public int summonCD;
	public int[] skill;
	public int[] interval;
	public int[] hit;
	public int blood;
	public int bloodGrow;
	public int attack;
	public int attackGrow;
	public int defence;
	public int defenceGrow;
	public int hitTT;
	public float[] attackDistance;
	public float[] attackArea;
	public int attackSpeed;
	public float critP;
	public float[] critV;
}
public class SoliderMData
{
    //这张表的所有数据
    public SoliderM[] SoliderM;
    // 这张表以Id为key的字典
    public Dictionary<int, SoliderM> SoliderMDic;

}

[Serializable]
public class SoliderV {
	public int ID;
	public string talkContent;
	public string attackSound;
	public string attackVoice;
	public string skillkSound;
	public string skillVoice;
	public string deathSound;
	public int attackDelay;
	public int attackEffect;
}
public class SoliderVData
{
    //这张表的所有数据
    public SoliderV[] SoliderV;
    // 这张表以Id为key的字典
    public Dictionary<int, SoliderV> SoliderVDic;

}

public class CardTableData
{
    /// <summary>
    /// Values are typed object, so a reader must cast each entry to the *Data type it expects.
    /// </summary>
    public Dictionary<string, object> sheets;
    public CardData CardData;
    public SoliderVData SoliderVData;
    public SoliderMData SoliderMData;
    public MonsterData MonsterData;
}
