/*
 * Plays a skill effect on the first target, then after 400 ms spawns a pooled star on the fight
 * UI. The star flies to the panel's star counter while it grows, and adds the skill's current
 * value to the temporary star total when it arrives. In the same callback, every living,
 * attackable enemy within 1.5 units of the target's position is hit. The tweens and the timer id
 * are kept in fields so BeKilled can stop them.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;
using Game.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;

namespace Fight
{
    /// <summary>
    /// 顶替
    /// </summary>
    public class Solider_1020 : SoliderBase
    {
        /// <summary>
        /// Set while the star is flying and cleared in its OnComplete, so BeKilled only touches a
        /// live tween.
        /// </summary>
        Tween starTween;
        Tween starScaleTween;
        int onSkillTriggerTimer = -1;
        public Solider_1020(SoliderModel model) : base(model)
        {
            // The first owned skill starts with a CD of 2 instead of the near-zero CD the sibling
            // soldiers use.
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(2);
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            // Captured now, so the delayed callback uses where the target stood at trigger time,
            // even if it has moved or died since.
            Vector3 centerPos = targets[0].View.transform.position;
            EffectTool.Ins.Skill(this, targets[0], "Skill_1020Effect");
            // The id is stored so BeKilled can cancel the callback if this soldier dies within the
            // 400 ms.
            onSkillTriggerTimer = Trunk.TimerMgr.DoOnce(400, () =>
            {
                Trunk.TimerMgr.ClearTimer(onSkillTriggerTimer);
                GameObject starEffect = Trunk.PoolMgr.GetObj("Skill_1014Effect");
                UIFightPanel fightPanel = Trunk.PanelMgr.Get<UIFightPanel>();
                starEffect.transform.SetParent(fightPanel.transform.parent);
                starEffect.transform.localScale = Vector3.one * 0.2f;
                Vector2 localPos;
                // Converts the world position to a screen point with the main camera, then to a
                // local point in the panel's rect. The null camera is what Unity expects for a
                // Screen Space Overlay canvas.
                RectTransformUtility.ScreenPointToLocalPointInRectangle(fightPanel.transform as RectTransform, Camera.main.WorldToScreenPoint(centerPos), null, out localPos);
                (starEffect.transform as RectTransform).anchoredPosition = localPos;
                var endPos = fightPanel.TotalStarts.transform.position;

                starTween = starEffect.transform.DOMove(endPos, 1f).
                    OnComplete(() =>
                    {
                        starTween = null;
                        Trunk.PoolMgr.PutObj(starEffect);
                        // Stars are credited only when the move tween completes, including through
                        // Kill(true) in BeKilled.
                        FightManager.Instance.CurrentStarsTemp += skill.Model.SkillCurrentValue;
                    }).SetEase(Ease.Linear);
                starScaleTween = starEffect.transform.DOScale(Vector3.one, 1f).SetEase(Ease.Linear).
                    OnComplete(() =>
                    {
                        starScaleTween = null;

                    });

                // The loop runs backwards, so the loop stays valid if BeAttack removes a soldier
                // from the pool.
                for (int i = SoliderCtrl.OtherSoliderPool.Count - 1; i >= 0; i--)
                {
                    var target = SoliderCtrl.OtherSoliderPool[i];
                    // Vector2 drops z, so the 1.5 radius is measured in the x/y plane only.
                    if (target.SoliderState != ESoliderState.Death && target.CanBeAttack() && Vector2.Distance(centerPos, target.View.transform.position) < 1.5f)
                    {
                        target.BeAttack(this, target.View.TopPoint.position);
                    }
                }
            });
        }

        public override void BeKilled()
        {
            if (starTween != null)
            {
                // Kill(true) completes the tween, so OnComplete still returns the star to the pool
                // and adds the stars. The scale tween is only stopped.
                starTween.Kill(true);
            }
            if (starScaleTween != null)
            {
                starScaleTween.Kill();
            }
            Trunk.TimerMgr.ClearTimer(onSkillTriggerTimer);
            base.BeKilled();
        }
    }
}
