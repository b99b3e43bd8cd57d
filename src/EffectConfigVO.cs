/*
 * Declares row types for soldier and skill effects, each paired with a holder of its rows as an
 * array and an ID dictionary. EffectTableData also carries BufferEffectData and BulletEffectData,
 * whose row types are declared with the skill and buff sheets.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SoliderEffect {
	public int ID;
	public string Effect_Desc;
	public string Effect_Name;
	public string Effect_Ani;
	public int Effect_Type;
	public int Effect_Target;
	public int Effect_Next;
	public int Effect_Time;
	public int Effect_Recycle;
	public string Effect_Sound;
}
public class SoliderEffectData
{
    //这张表的所有数据
    public SoliderEffect[] SoliderEffect;
    // 这张表以Id为key的字典
    public Dictionary<int, SoliderEffect> SoliderEffectDic;

}

[Serializable]
public class SkillEffect {
	public int ID;
	public string Effect_Desc;
	public string Effect_Name;
	/// <summary>
	/// SkillEffect keeps a subset of SoliderEffect's columns, without Effect_Ani, Effect_Type,
	/// Effect_Next or Effect_Recycle.
	/// </summary>
	public int Effect_Time;
	public string Effect_Sound;
	public int Effect_Target;
}
public class SkillEffectData
{
    //这张表的所有数据
    public SkillEffect[] SkillEffect;
    // 这张表以Id为key的字典
    public Dictionary<int, SkillEffect> SkillEffectDic;

}

public class EffectTableData
{
    public Dictionary<string, object> sheets;
    public SoliderEffectData SoliderEffectData;
    public SkillEffectData SkillEffectData;
    public BufferEffectData BufferEffectData;
    public BulletEffectData BulletEffectData;
}
