/*
 * Builds a ranged soldier whose attack and skill both fire Bullet_6008 through EffectTool at the
 * first unit in the list, if that unit is alive. The attack damages every attackable enemy on
 * impact, while the skill heals its first target. The skill cooldown is 0.01, and a unit that
 * cannot walk searches for enemies itself.
 */
using Fight;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 魔法骑士
    /// </summary>
    public class Solider_6008 : SoliderBase
    {

        public Solider_6008(SoliderModel model) : base(model)
        {
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        #region 逻辑处理
        public override void OnShoot()
        {
            if (CurEnmeys.Count > 0 && CurEnmeys[0].SoliderState != ESoliderState.Death)
            {
                var battleObj = CurEnmeys[0];
                var obj = EffectTool.Ins.Shoot(this, battleObj, "Bullet_6008", (s, bs) =>
                {
                    // The list is read when the bullet lands, not when it was fired.
                    if (CurEnmeys.Count > 0)
                    {
                        for (int i = 0; i < CurEnmeys.Count; i++)
                        {
                            var cur_enemy = CurEnmeys[i];
                            if (cur_enemy.CanBeAttack() == false)
                                continue;
                            cur_enemy.BeAttack(this, cur_enemy.View.TopPoint.position);
                        }
                    }
                });
                // Copying the skeleton's scale makes the bullet match the unit's size and any
                // mirrored facing.
                obj.transform.localScale = View.Skeleton.transform.localScale;
            }
        }
        public override void OnUpdate()
        {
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

        #region 技能逻辑
        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            // CreateTalk is cleared before the base skill start runs.
            View.CreateTalk = false;
            base.OnSkillStart(skill, targets);
        }
        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            if (targets.Count > 0 && targets[0].SoliderState != ESoliderState.Death)
            {
                var beShooter = targets[0];
                var obj = EffectTool.Ins.Shoot(this, beShooter, "Bullet_6008", (s, bs) =>
                {
                    // Healing is skipped if the target died while the bullet was in flight; the
                    // amount truncates half of CurHit, so 45 heals 22.
                    if (beShooter.SoliderState != ESoliderState.Death)
                        beShooter.BeCure((int)(Model.CurHit * 0.5f), targets[0].View.BodyPoint.position);
                });
                obj.transform.localScale = View.Skeleton.transform.localScale;
            }
        }
        public override void OnAttackComplete()
        {
            // Goes straight to Idle without calling the base completion.
            StateCtrl.SwitchState(ESoliderState.Idle);
        }
        #endregion
    }
}
