/*
 * The camp skills: one CampSkillInfo per CampSkill row, kept through SaveManager. A new save starts
 * every skill at level 1 with no pieces and the first one in use.
 */
using System.Collections.Generic;

public class CampSkillModel : Singleton<CampSkillModel>
{
    public List<CampSkillInfo> campSkillInfos;

    protected override void Init()
    {
        base.Init();
        campSkillInfos = Game.Trunk.SaveMgr.GetCampSkillInfo() ?? new List<CampSkillInfo>();
        bool changed = false;
        foreach (var skill in Game.Trunk.ConfigMgr.CampSkillData.CampSkill)
        {
            if (campSkillInfos.Find(a => a.ID == skill.ID) == null)
            {
                CampSkillInfo info = new CampSkillInfo();
                info.ID = skill.ID;
                campSkillInfos.Add(info);
                changed = true;
            }
        }
        if (campSkillInfos.Find(a => a.used) == null)
        {
            campSkillInfos[0].used = true;
            changed = true;
        }
        if (changed)
        {
            Game.Trunk.SaveMgr.SetCampSkillInfo(campSkillInfos);
        }
    }

    /// <summary>
    /// 技能冷却(秒)
    /// </summary>
    public float GetSkillCD(CampSkillInfo info)
    {
        CampSkill skill = Game.Trunk.ConfigMgr.CampSkillData.CampSkillDic[info.ID];
        return skill.skillCD[info.Lv - 1];
    }
}
