/*
 * The skill hits a box centred on the first target. Every attackable other-side soldier within 2
 * horizontally and 1 vertically takes the skill value. Non-bosses that can change state are also
 * stunned for 2, with an effect that goes back to the pool when they die. When the skill
 * completes, the soldier returns to idle.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    //狼骑士
    public class Solider_1017:SoliderBase
    {
        public Solider_1017(SoliderModel model) : base(model)
        {
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            // Iterating backwards means an entry removed from the pool during the loop, such as by
            // a kill, does not shift unvisited ones.
            for (int i = SoliderCtrl.OtherSoliderPool.Count - 1; i >= 0; i--)
            {
                var enemy = SoliderCtrl.OtherSoliderPool[i];
                // The area is a box, not a circle: dx 1.5 with dy 0.8 is inside, dx 2.5 is
                // outside.
                float enemyX = Mathf.Abs(enemy.View.transform.position.x - targets[0].View.transform.position.x);
                float enemyY = Mathf.Abs(enemy.View.transform.position.y - targets[0].View.transform.position.y);
                if (enemy != null && enemy.CanBeAttack() && enemyX<= 2 && enemyY <= 1)
                {
                    if (enemy.CanChangeState() && enemy.SoliderState != ESoliderState.Death && enemy.SoldierType != ESoldierType.Boss)
                    {
                        enemy.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[]{ECtrlType.Giddy,2});
                        var effect = enemy.View.TriggerEffect("Solider1017_SkillEffect1", "role_casting2",
                            enemy.View.EffectCont, true, false, true);
                        // The effect's z is set to the enemy's y for depth ordering.
                        effect.transform.position = new Vector3(effect.transform.position.x,
                            enemy.View.transform.position.y, enemy.View.transform.position.y);
                        enemy.BeKilledCallBack += (e) =>
                        {
                            if (effect != null)
                            {
                                Game.Trunk.PoolMgr.PutObj(effect);
                            }
                        };
                    }

                    // Enemies already dead are not damaged.
                    if (enemy.SoliderState != ESoliderState.Death)
                    {
                        enemy.BeAttack(this, enemy.View.BodyPoint.position, skill.Model.SkillCurrentValue);
                    }
                }
            }
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
            base.OnSkillComplete(skill, targets);
            // After base handling, the soldier explicitly returns to idle.
            StateCtrl.SwitchState(ESoliderState.Idle);
        }
        
        
    }
}
