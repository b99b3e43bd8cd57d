/*
 * Gives this soldier a transformation that takes the place of its first death. The first hit that
 * would drop its blood to zero leaves it at 1 blood and starts the skill. The unit is invincible
 * while Skeleton1 grows, then Skeleton2 takes over with doubled blood and hit. After that, a
 * lethal hit kills it normally.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

namespace Fight
{
    /// <summary>
    /// 猴子
    /// </summary>
    public class Solider_6006 : SoliderBase
    {
        /// <summary>
        /// 0 before the transformation, 1 during the growth tween, 2 afterwards.
        /// </summary>
        public int state;
        private SoliderView_6006 View_6006;

        public Solider_6006(SoliderModel model) : base(model)
        {
            state = 0;
            // With a 9999 cooldown the skill is started from BeAttack instead; OnSkillStart sets
            // the cooldown again.
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(9999);
        }


        public override void Born(Transform content, Vector3 bornPos, ECampType campType)
        {
            base.Born(content, bornPos, campType);
            // OnSkillStart relies on this cast and expects Skeleton1 to be the form on show, so
            // Born must run first.
            View_6006 = View as SoliderView_6006;
            View_6006.Skeleton1.transform.localScale = Vector3.one;
            View_6006.Skeleton1.gameObject.SetActive(true);
            View_6006.Skeleton2.gameObject.SetActive(false);
            View_6006.Skeleton = View_6006.Skeleton1;
            View_6006.TopPoint.localPosition = new Vector3(0, 1.76f, 0);
        }

        public override bool IsInvincible() { return state == 1; }
        #region 受击表现
        /// <summary>
        /// 受击
        /// </summary>
        public override void BeAttack(SoliderBase firer, Vector2 hitPoint, int attackPrecent = 100)
        {
            if (SoliderState == ESoliderState.Death)
                return;
            if (IsMissAttack(firer))
                return;
            if (IsInvincible())
                return;
            if (IsKnockBack())
                return;

            if (IsCritical(firer))
                attackPrecent = firer.CriticalPrecent();

            // Damage rounds up: CurHit 25 at a 150 critical percent gives ceil(37.5) = 38.
            var attackValue = Mathf.CeilToInt(firer.Model.CurHit * (attackPrecent / 100f));
            Model.RefreshBlood(attackValue);

            View.BeHit(attackValue, hitPoint, firer);
            BeAttackCallBack?.Invoke(firer);
            RefreshBeAttackData(firer);
            // Only in state 0 is a lethal hit survived: blood goes back to 1 and the skill runs
            // instead of BeKilled. State 1 has already returned as invincible, and in state 2 the
            // branch below kills.
            if (state == 0 && Model.CurBlood <= 0)
            {
                Model.CurBlood = 1;
                if (SoliderState != ESoliderState.Skill)
                    StateCtrl.SwitchState(ESoliderState.Skill);
                Skill(null, null, null);
            }
            else if (Model.CurBlood <= 0)
            {
                BeKilled(firer);
            }
        }

        public override void OnUpdate()
        {
            // When the unit cannot walk, it looks for enemies in hit range itself and raises
            // StartAttackCallBack on every update that finds any.
            if (CanWalk == false)
            {
                SearchEnemysNew(Model.HitDistance);
                if (CurEnmeys.Count > 0)
                {
                    StartAttackCallBack?.Invoke(this);
                }
            }
            base.OnUpdate();
        }
        #endregion

        #region 技能表现
        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            state = 1;
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(9999);
            // The form swap waits for this 0.833 second scale tween, and the blood bar stays
            // hidden until it ends.
            View_6006.Skeleton1.transform.DOScale(Vector3.one * 1.2f, 0.833f).OnComplete(() =>
            {
                state = 2;
                View_6006.Skeleton1.gameObject.SetActive(false);
                View_6006.Skeleton2.gameObject.SetActive(true);
                View_6006.Skeleton = View_6006.Skeleton2;
                View_6006.TopPoint.localPosition = new Vector3(0, 2.36f, 0);
                // CurBlood is set from the old BaseMaxBlood before that is doubled, so both end
                // equal: 100 becomes 200 for each.
                Model.CurBlood = Model.BaseMaxBlood * 2;
                Model.BaseMaxBlood = Model.BaseMaxBlood * 2;
                Model.BaseMaxHit = Model.BaseMaxHit * 2; // CurHit has no setter body
                // Runs after the doubling so the bar shows the new values.
                View_6006.RefreshReBornBlood();
                if (View.BloodUI != null)
                {
                    View.BloodUI.transform.localScale = Vector3.one * 1.3f;
                    View.BloodUI.gameObject.SetActive(true);
                }
                // The unit leaves the Skill state here, because OnSkillComplete is empty.
                StateCtrl.SwitchState(ESoliderState.Idle);
            });
            if (View.BloodUI != null)
                View.BloodUI.gameObject.SetActive(false);
            base.OnSkillStart(skill, targets);
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
        }
        #endregion
    }
}
