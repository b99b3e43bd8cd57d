/*
 * Declares the skill and buff sheets: Buff, BufferEffect, BulletEffect, CampSkill, Skill, SkillM
 * and SkillV. Each is paired with a holder of its rows as an array and an ID-keyed dictionary.
 * SkillBuffTableData carries the SkillV, SkillM, Buff and CampSkill holders, while
 * BufferEffectData and BulletEffectData are carried by EffectTableData. The row classes are flat
 * field sets with no logic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Buff {
	public int ID;
	public string Buff_Effect;
	public float Buff_Duration;
	public int[] Buff_Value;
}
public class BuffData
{
    //这张表的所有数据
    public Buff[] Buff;
    // 这张表以Id为key的字典
    public Dictionary<int, Buff> BuffDic;

}

[Serializable]
public class BufferEffect {
	public int ID;
	public string Effect_Desc;
	public string Effect_Name;
	public int Effect_Target;
}
public class BufferEffectData
{
    //这张表的所有数据
    public BufferEffect[] BufferEffect;
    // 这张表以Id为key的字典
    public Dictionary<int, BufferEffect> BufferEffectDic;

}

[Serializable]
public class BulletEffect {
	public int ID;
	public string Bullet_Desc;
	public string Bullet_Name;
	public string Bullet_Ani;
	public int Bullet_Type;
	public float Bullet_Speed;
	public int Bullet_IsRotation;
	public int Bullet_Next;
	public int Bullet_Time;
	public int Bullet_Dealy;
}
public class BulletEffectData
{
    //这张表的所有数据
    public BulletEffect[] BulletEffect;
    // 这张表以Id为key的字典
    public Dictionary<int, BulletEffect> BulletEffectDic;

}

[Serializable]
public class CampSkill {
	public int ID;
	public string skillName;
	public string skillDesc;
	public int skillQuality;
	/// <summary>
	/// The four CampSkill arrays are independent int arrays; nothing here fixes their lengths
	/// relative to each other.
	/// </summary>
	public int[] skillCD;
	public int[] skill;
	public int[] upGold;
	public int[] upPrice;
}
public class CampSkillData
{
    //这张表的所有数据
    public CampSkill[] CampSkill;
    // 这张表以Id为key的字典
    public Dictionary<int, CampSkill> CampSkillDic;

}

[Serializable]
public class Skill {
	public int ID;
	public string Skill_Name;
	public string Skill_Icon;
	/// <summary>
	/// Skill_Teffect and Skill_Ceffect match SkillV's tEffect and cEffect by name, and SkillV's
	/// name, icon, desc1 and desc2 mirror Skill_Name, Skill_Icon, Skill_Desc1 and Skill_Desc2.
	/// </summary>
	public int Skill_Teffect;
	public int Skill_Ceffect;
	public string Skill_Desc1;
	public string Skill_Desc2;
	public int Skill_FireType;
	public string Skill_FireOppo;
	public float Skill_Duration;
	public int Skill_Buff;
	public int Skill_Weight;
	public int Skill_Type;
	public int Skill_UnLockLv;
	public float Skill_Distance;
	public float Skill_Area;
	public int Skill_MaxTargetNum;
	public float Skill_Cd;
	public float Skill_ReadyTime;
	public int[] Skill_Value;
	public int Skill_ValueType;
}
public class SkillData
{
    //这张表的所有数据
    public Skill[] Skill;
    // 这张表以Id为key的字典
    public Dictionary<int, Skill> SkillDic;

}

[Serializable]
public class SkillM {
	public int ID;
	/// <summary>
	/// SkillM has lowercase counterparts of Skill's fire type, buff, weight, type, area, cd, values
	/// and valueType columns, plus trigger, dutration and delay.
	/// </summary>
	public int fireType;
	public string trigger;
	public float dutration;
	public int delay;
	public int buff;
	public int weight;
	public int type;
	public float area;
	public float cd;
	public int[] values;
	public int valueType;
}
public class SkillMData
{
    //这张表的所有数据
    public SkillM[] SkillM;
    // 这张表以Id为key的字典
    public Dictionary<int, SkillM> SkillMDic;

}

[Serializable]
public class SkillV {
	public int ID;
	public string name;
	public string icon;
	public int tEffect;
	public int cEffect;
	public string desc1;
	public string desc2;
}
public class SkillVData
{
    //这张表的所有数据
    public SkillV[] SkillV;
    // 这张表以Id为key的字典
    public Dictionary<int, SkillV> SkillVDic;

}

public class SkillBuffTableData
{
    /// <summary>
    /// Entries are typed object, so each must be cast by whoever reads it.
    /// </summary>
    public Dictionary<string, object> sheets;
    public SkillVData SkillVData;
    public SkillMData SkillMData;
    public BuffData BuffData;
    public CampSkillData CampSkillData;
}
