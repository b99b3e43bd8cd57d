/*
 * Builds a ranged soldier. A normal shot goes through View.OnShoot with the base bullet name and
 * hits every attackable enemy in CurEnmeys. Killing targets is left to other code.
 */
using Game;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// 飞镖射手
    /// </summary>
    public class Solider_1007 : SoliderBase
    {
        public Solider_1007(SoliderModel model) : base(model)
        {
        }

        public override void OnShoot()
        {
            View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
            {
                if(CurEnmeys.Count > 0)
                {
                    for(int i = 0; i < CurEnmeys.Count; i++)
                    {
                        var cur_enemy = CurEnmeys[i];
                        if (cur_enemy.CanBeAttack() == false)
                            continue;
                        cur_enemy.BeAttack(this, cur_enemy.View.TopPoint.position);
                    }
                }
            });
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            // The skill fires Bullet_1007Skill at the skill's targets and hands the list returned
            // by the hit callback, not the original targets, to SkillTrigger.
            View.OnShoot(this, targets, "Bullet_1007Skill", (s, bs) =>
            {
                skill.SkillTrigger(bs);
            });
        }
    }
}
