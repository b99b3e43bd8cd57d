/*
 * The normal shot damages every current enemy when the bullet lands. Enemies whose blood reaches
 * zero are killed and dropped from CurEnmeys. The skill shot passes all targets to the skill
 * trigger on impact.
 */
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
            // The hit callback ignores the bullet's hit list and walks CurEnmeys instead, so every
            // attackable listed enemy takes the 100 value.
            View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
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
                        // Kills are handled right here. After Remove shrinks the list, i-- keeps
                        // the index on the enemy that moved into this slot.
                        if (enemy.Model.CurBlood <= 0)
                        {
                            enemy.BeKilled();
                            CurEnmeys.Remove(enemy);
                            i--;
                        }
                    }
                }
            });
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            // Targets is captured by the lambda and checked again at impact, since it may have
            // changed while the bullet flew.
            this.View.OnShoot(this, targets, "Bullet_1012Skill", (s, bs)=>
            {
                if (targets.Count > 0)
                {
                    skill.SkillTrigger(targets);
                }
            });
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
        }
    }
}
