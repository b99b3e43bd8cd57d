/*
 * Picks the most injured ally within the owner's HitDistance. CheckFireTarget first collects
 * living soldiers from SelfSoliderPool inside that range, then takes the one with the lowest
 * current-to-max blood ratio below 1. SkillFire calls SetSkillCD(0f) before passing it to
 * SkillOwner.Skill.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 波塞冬之矛  武器厅
    /// </summary>
    public class Skill_6008 : Skill
    {
        public Skill_6008(SoliderBase owner, int skillId) : base(owner, skillId)
        {

        }

        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count > 0)
            {
                Debug.Log("6008 Skill Trigger");
                Model.SetSkillCD(0f);
                SkillOwner.Skill(this, SkillTargets);
            }
        }

        /// <summary>
        /// 检测找到HP最低值
        /// </summary>
        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            //选择范围内血量最低的兵种作为被攻击目标
            List<SoliderBase> list = new List<SoliderBase>();
            for (int i = 0; i < SkillOwner.SoliderCtrl.SelfSoliderPool.Count; i++)
            {
                var solider = SkillOwner.SoliderCtrl.SelfSoliderPool[i];
                if (solider.SoliderState != ESoliderState.Death && SkillOwner.View.GetDistance(solider.View.transform) <= SkillOwner.Model.HitDistance)
                    list.Add(solider);
            }
            SoliderBase targetSolider = null;
            // Starting at 1 with a strict < excludes full-blood soldiers. Ratios 0.8 and 0.5 yield
            // the 0.5 one, and the earlier soldier wins a tie.
            float minBloodRatio = 1f;
            for (int i = 0; i < list.Count; i++)
            {
                var s = list[i];
                if (s != SkillOwner && s.SoliderState != ESoliderState.Death && (float)(s.Model.CurBlood) / s.Model.CurMaxBlood < minBloodRatio)
                {
                    targetSolider = s;
                    minBloodRatio = (float)(s.Model.CurBlood) / s.Model.CurMaxBlood;
                }
            }
            // The owner is skipped in the selection, so the most hurt of the others is targeted.
            if(targetSolider!=null && targetSolider!=SkillOwner)
            {
                SkillTargets.Add(targetSolider);
            }
        }
        /// <summary>
        /// Only forwards to the base SkillDone.
        /// </summary>
        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
