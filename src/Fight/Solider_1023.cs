/*
 * Runs the skill as a dash that starts at skill start. The soldier moves for 0.5 s to one unit
 * left of the first target. On every tween update, any living non-boss enemy other than that
 * target that comes within 1.5 units is hit once and knocked back in the dash direction. When the
 * dash ends, the soldier switches to Idle. The trigger and complete hooks do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using System;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// 幽灵牵手
    /// </summary>
    public class Solider_1023 : SoliderBase
    {
        public bool skilling;
        int _onskillTimer;
        public Solider_1023(SoliderModel model) : base(model)
        {
            //初始技能0秒CD
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }
        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            skilling = true;
            // Records who has been hit during this dash, so each enemy is hit only once even
            // though OnUpdate runs every frame.
            List<SoliderBase> knockbackEnemys = new List<SoliderBase>();
            var enemy = targets[0];
            Vector3 endPos = enemy.View.transform.position;
            // The offset is always −1 on x, whichever side the soldier approaches from.
            endPos = new Vector3(endPos.x - 1, endPos.y, endPos.z);
            // The direction is fixed once at the start: targets are pushed toward the side of the
            // dash target.
            Vector3 dir = this.View.transform.position.x < enemy.View.transform.position.x ? Vector3.right : Vector3.left;
            Tween dash = View.transform.DOMove(endPos, 0.5f).OnComplete(() =>
            {
                StateCtrl.SwitchState(ESoliderState.Idle);
            }).OnUpdate(() =>
            {
                for (int i = SoliderCtrl.OtherSoliderPool.Count - 1; i >= 0; i--)
                {
                    var target = SoliderCtrl.OtherSoliderPool[i];
                    if (target != null && target != enemy && target.SoldierType != ESoldierType.Boss && target.SoliderState != ESoliderState.Death && target.View.GetDistance(View.transform) <= 1.5f &&
                        !knockbackEnemys.Contains(target))
                    {
                        knockbackEnemys.Add(target);
                        target.BeAttack(this, target.View.BodyPoint.position);
                        if (target.CanBeKnockback())
                        {
                            target.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.KnockBack, dir });
                        }
                    }
                }
            });
            // If the soldier dies mid-dash, the tween is killed, so it stops moving, hitting, and
            // switching to Idle.
            BeKilledCallBack += (e) => dash.Kill();
            base.OnSkillStart(skill, targets);
        }
        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
        }

        public override void BeKilled()
        {
            Trunk.TimerMgr.ClearTimer(_onskillTimer);
            base.BeKilled();
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {

        }
    }

}
