/*
 * Hits the current first enemy twice, each time with the skill's current value: once at once and
 * again 100 ms later. A hit is skipped if the enemy list is empty, its first entry is null, or
 * that enemy can't be attacked.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

namespace Fight
{
    /// <summary>
    /// 大光弹
    /// </summary>
    public class Solider_1024 : SoliderBase
    {
        public Solider_1024(SoliderModel model) : base(model)
        {
            //初始技能0秒CD
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            if (CurEnmeys.Count > 0 && CurEnmeys[0] != null)
            {
                var target = CurEnmeys[0];
                if (target.CanBeAttack())
                {
                    target.BeAttack(this, target.View.TopPoint.position, skill.Model.SkillCurrentValue);
                }
            }
            Trunk.TimerMgr.DoOnce(100, () =>
            {
                // CurEnmeys[0] is read again after the delay, so the second hit goes to whoever is
                // first at that moment.
                if (CurEnmeys.Count > 0 && CurEnmeys[0] != null)
                {
                    var target = CurEnmeys[0];
                    if (target.CanBeAttack())
                    {
                        target.BeAttack(this, target.View.TopPoint.position, skill.Model.SkillCurrentValue);
                    }
                }
            });
        }
    }
}
