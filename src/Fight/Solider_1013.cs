using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    //医疗兵
    public class Solider_1013:SoliderBase
    {
        public Solider_1013(SoliderModel model) : base(model)
        {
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
                        var c = CurEnmeys[i];
                        if (!c.CanBeAttack())
                        {
                            continue;
                        }
                    
                        c.BeAttack(this, c.View.TopPoint.position, (int)100);
                    }
                }
            });
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            List<SoliderBase> enemys = targets;
            View.OnShoot(this, targets, "Bullet_1013Skill", (s, bs) =>
            {
                if (enemys.Count > 0)
                {
                    enemys[0].BeCure((int)((Model.CurHit * skill.Model.SkillCurrentValue) / 100f),
                        enemys[0].View.BodyPoint.position);

                    GameObject efect = enemys[0].View.TriggerEffect("Solider1013_SkillEffect1", "role_casting3",
                        enemys[0].View.EffectCont, true, false, true);
                    enemys[0].BeKilledCallBack += (e) =>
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
