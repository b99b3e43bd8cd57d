/*
 * Builds a ranged soldier whose first skill cooldown is 0.01. When the view reports a hit, the
 * shot damages every attackable enemy in CurEnmeys and kills any whose blood reaches zero. The
 * skill trigger passes its targets straight to the skill.
 */
using Game;
using System.Collections.Generic;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// 邪恶法师
    /// </summary>
    public class Solider_1002 : SoliderBase
    {
        public Solider_1002(SoliderModel model) : base(model)
        {
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        #region 逻辑处理
        public override void OnShoot()
        {
            View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
            {
                if (CurEnmeys.Count > 0)
                {
                    for (int i = 0; i < CurEnmeys.Count; i++)
                    {
                        var cur_enemy = CurEnmeys[i];
                        // Units that cannot be attacked are skipped but stay in the list.
                        if (cur_enemy.CanBeAttack() == false)
                            continue;
                        cur_enemy.BeAttack(this, cur_enemy.View.TopPoint.position);
                        if (cur_enemy.Model.CurBlood <= 0)
                        {
                            cur_enemy.BeKilled();
                            CurEnmeys.Remove(cur_enemy);
                            // Stepping back after Remove keeps the next enemy from being skipped:
                            // removing index 1 of three shifts the old index 2 into slot 1, which
                            // the loop then visits.
                            i--;
                        }
                    }
                }
            });
        }
        #endregion

        #region 技能逻辑

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            skill.SkillTrigger(targets);
        }
        #endregion
    }
}
