/*
 * The skill is a timed transformation. It grows the skeleton to 1.2 and raises the top point over
 * 0.3, sets CurAddBlood to a quarter of max blood, flags isSkilling and goes idle. After
 * SkillCurrentValue seconds a timer reverts scale, top point and CurAddBlood, then clears the
 * flag. While flagged, shots damage every other-side soldier within 1.5 horizontally of the first
 * enemy's position, not just the bullet's hits. BeKilled clears the timer and tween.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Game;
using UnityEngine;
using UnityEngine.Events;

namespace Fight
{
    //魔法法师
    public class Solider_1019:SoliderBase
    {
        private Transform roleCont;
        private int skillTimer = 0;
        private Tween skillTween;
        private bool isSkilling = false;
        public Solider_1019(SoliderModel model) : base(model)
        {
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        public override void Skill(Skill skill, List<SoliderBase> targets, Action callBack)
        {
            roleCont = View.Skeleton.transform;
            // A quarter of max blood, rounded up: 410 gives ceil(102.5) = 103.
            Model.CurAddBlood = Mathf.CeilToInt(Model.CurMaxBlood * 0.25f);
            // The original local y is captured so the revert returns to the exact height.
            float topY = this.View.TopPoint.localPosition.y;
            isSkilling = true;
            this.View.TopPoint.DOLocalMoveY(topY * 1.2f, 0.3f);
            skillTween = roleCont.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).OnComplete(() =>
            {
                skillTween = null;
                StateCtrl.SwitchState(ESoliderState.Idle);
                // The skill value is in seconds and becomes milliseconds: 5 gives 5000.
                skillTimer = Trunk.TimerMgr.DoOnce(skill.Model.SkillCurrentValue * 1000, () =>
                {
                    Trunk.TimerMgr.ClearTimer(skillTimer);
                    Model.CurAddBlood = 0;
                    this.View.TopPoint.DOLocalMoveY(topY, 0.3f);
                    // The soldier re-enters the Skill state for the 0.3 shrink, then returns to
                    // idle and clears isSkilling.
                    StateCtrl.SwitchState(ESoliderState.Skill);
                    skillTween = roleCont.DOScale(Vector3.one, 0.3f).OnComplete(() =>
                    {
                        StateCtrl.SwitchState(ESoliderState.Idle);
                        isSkilling = false;
                        skillTween = null;
                    });
                });
            });
        }

        public override void OnShoot()
        {
            if (CurEnmeys.Count > 0)
            {
                // The centre is captured at firing time, not at impact.
                var centerpos = CurEnmeys[0].View.transform.position;
                View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
               {
                   if (isSkilling)//技能中
                   {
                       var soliders = SoliderCtrl.OtherSoliderPool;
                       for (int i = soliders.Count - 1; i >= 0; i--)
                       {
                           var enemy = soliders[i];
                           // Only horizontal distance is checked, so any height within 1.5 in x is
                           // hit.
                           if (enemy != null && enemy.CanBeAttack() && Math.Abs(enemy.View.transform.position.x - centerpos.x) <= 1.5f)
                           {
                               enemy.BeAttack(this, enemy.View.TopPoint.position, 100);
                           }
                       }
                   }
                   else
                   {
                       // Outside the skill, only enemies the bullet hit take damage.
                       for (int i = 0; i < bs.Count; i++)
                       {
                           var enemy = bs[i];
                           if (!enemy.CanBeAttack())
                           {
                               continue;
                           }

                           enemy.BeAttack(this, enemy.View.TopPoint.position, 100);
                       }
                   }
                });
            }
        }

        public override void BeKilled()
        {
            Trunk.TimerMgr.ClearTimer(skillTimer);
            // Killing the tween skips its OnComplete, so isSkilling is not reset here.
            if (skillTween != null)
                skillTween.Kill();
            base.BeKilled();
        }
    }
}
