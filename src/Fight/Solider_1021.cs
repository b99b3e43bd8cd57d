/*
 * Plays the skill effect on the first target. After 300 ms it hits each living, attackable enemy
 * inside a square of ±1.5 on x and y around the target's trigger-time position, dealing the
 * skill's current value. The timer id is kept so BeKilled can cancel a pending hit.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

namespace Fight
{
    /// <summary>
    /// 丰收轰炸
    /// </summary>
    public class Solider_1021 : SoliderBase
    {
        int skillTriggerTimer = -1;
        public Solider_1021(SoliderModel model) : base(model)
        {
            //初始技能0秒CD
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }


        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            Vector3 centerPos = targets[0].View.transform.position;
            EffectTool.Ins.Skill(this, targets[0], "Skill_1021Effect");
            skillTriggerTimer = Trunk.TimerMgr.DoOnce(300, () =>
            {
                Trunk.TimerMgr.ClearTimer(skillTriggerTimer);
                var enemys = SoliderCtrl.OtherSoliderPool;
                for (int i = enemys.Count - 1; i >= 0; i--)
                {
                    var target = enemys[i];
                    // The test is a square, not a circle: an enemy offset by (1.5, 1.5) is hit
                    // even though its distance is about 2.12.
                    if (target.SoliderState != ESoliderState.Death && target.CanBeAttack() &&
                        Mathf.Abs(target.View.transform.position.x - centerPos.x) <= 1.5f &&
                        Mathf.Abs(target.View.transform.position.y - centerPos.y) <= 1.5f)
                    {
                        target.BeAttack(this, target.View.BodyPoint.position, skill.Model.SkillCurrentValue);
                    }
                }
            });
        }


        public override void BeKilled()
        {
            // Stops the delayed area hit from firing after this soldier has died.
            Trunk.TimerMgr.ClearTimer(skillTriggerTimer);
            base.BeKilled();
        }
    }
}
