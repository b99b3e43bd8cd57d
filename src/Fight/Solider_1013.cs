/*
 * The skill cooldown is forced to 0.01 at construction. Normal shots hit every attackable current
 * enemy. The skill shot heals its first target by a share of this soldier's current hit and
 * attaches an effect that goes back to the pool only when that target dies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    //医疗兵
    public class Solider_1013:SoliderBase
    {
        public Solider_1013(SoliderModel model) : base(model)
        {
            // This assumes at least one owned skill.
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        public override void OnShoot()
        {
            this.View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
            {
                if (CurEnmeys.Count > 0)
                {
                    for (int i = 0; i < CurEnmeys.Count; i++)
                    {
                        var enemy = CurEnmeys[i];
                        if (!enemy.CanBeAttack())
                        {
                            continue;
                        }
                    
                        enemy.BeAttack(this, enemy.View.TopPoint.position, 100);
                    }
                }
            });
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            View.OnShoot(this, targets, "Bullet_1013Skill", (s, bs) =>
            {
                if (targets.Count > 0)
                {
                    // Heal = CurHit * SkillCurrentValue / 100, truncated. With CurHit 50 and value
                    // 30 that is 15.
                    targets[0].BeCure((int)((Model.CurHit * skill.Model.SkillCurrentValue) / 100f),
                        targets[0].View.BodyPoint.position);

                    GameObject efect = targets[0].View.TriggerEffect("Solider1013_SkillEffect1", "role_casting3",
                        targets[0].View.EffectCont, true, false, true);
                    // The death callback is the only path that returns this effect to the pool.
                    targets[0].BeKilledCallBack += (e) =>
                    {
                        if (efect != null)
                        {
                            Game.Trunk.PoolMgr.PutObj(efect);
                        }
                    };
                }
            });
        }
    }
}
