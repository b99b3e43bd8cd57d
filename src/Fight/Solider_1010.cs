/*
 * The skill fires a Bullet_1010Skill shot at the targets, whose hit runs the skill trigger on the
 * bullet's hits. The first target is stunned for 3 and damaged by the skill value at once, without
 * waiting for the bullet to land.
 */
using System.Collections.Generic;

namespace Fight
{
    public class Solider_1010:SoliderBase
    {
        public Solider_1010(SoliderModel model) : base(model)
        {
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            var targetEnemy = targets[0];
            this.View.OnShoot(this, targets, "Bullet_1010Skill", (s, bs)=>
            {
                skill.SkillTrigger(bs);
            });
            // The stun and damage happen on the same call as the shot, and targets must hold at
            // least one entry.
            targetEnemy.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[]{ECtrlType.Giddy,3});
            targetEnemy.BeAttack(this, targetEnemy.View.BodyPoint.position, skill.Model.SkillCurrentValue);
        }
    }
}
