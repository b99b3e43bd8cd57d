using System.Collections.Generic;

namespace Fight
{
    //射手弓箭手
    public class Solider_1012:SoliderBase
    {
        public Solider_1012(SoliderModel model) : base(model)
        {
        }
        
        public override void OnShoot()
        {
            View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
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
                        if (c.Model.CurBlood <= 0)
                        {
                            c.BeKilled();
                            CurEnmeys.Remove(c);
                            i--;
                        }
                    }
                }
            });
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            List<SoliderBase> enemys = targets;
            this.View.OnShoot(this, targets, "Bullet_1012Skill", (s, bs)=>
            {
                if (enemys.Count > 0)
                {
                    skill.SkillTrigger(enemys);
                }
            });
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }
    }
}
