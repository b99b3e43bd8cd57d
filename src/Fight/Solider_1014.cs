/*
 * The skill takes a pooled star effect and places it on the UI over the fire point, mapping world
 * to screen to panel-local coordinates. Over one second it moves to the total-stars widget and
 * grows from 0.2 to full scale. Then it returns to the pool and the skill value is added to the
 * fight's temporary star count. Normal shots damage all attackable current enemies 240 ms after
 * firing. BeKilled ends both tweens and the pending damage timer.
 */
using System.Collections.Generic;
using DG.Tweening;
using Game;
using Game.UI;
using UnityEngine;
using UnityEngine.Events;

namespace Fight
{
    //幸运星NPC
    public class Solider_1014:SoliderBase
    {
        /// <summary>
        /// Set to null on completion, so BeKilled only acts on a star still in flight.
        /// </summary>
        private Tween  starTween;
        private Tween starScaleTween;
        /// <summary>
        /// Id of the pending delayed-damage timer, -1 before the first shot.
        /// </summary>
        private int _onShootTimer = -1;

        public Solider_1014(SoliderModel model) : base(model)
        {
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            var starEffect = Trunk.PoolMgr.GetObj("Skill_1014Effect");
            var fightPanel = Trunk.PanelMgr.Get<UIFightPanel>();
            // It is parented beside the fight panel so it is drawn on the UI, not in the world.
            starEffect.transform.SetParent(fightPanel.transform.parent);
            starEffect.transform.localScale = Vector3.one * 0.2f;
            Vector2 tempPos;
            // A null camera argument treats the panel as a screen-space overlay canvas when
            // converting the screen point.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(fightPanel.transform as RectTransform,
                Camera.main.WorldToScreenPoint(View.FirePoint.position), null, out tempPos);
            (starEffect.transform as RectTransform).anchoredPosition = tempPos;
            var tgPos = fightPanel.TotalStarts.transform.position;

            starTween = starEffect.transform.DOMove(tgPos, 1).OnComplete(() =>
            {
                starTween = null;
                Trunk.PoolMgr.PutObj(starEffect);
                FightManager.Instance.CurrentStarsTemp += skill.Model.SkillCurrentValue;
            }).SetEase(Ease.Linear);

            starScaleTween = starEffect.transform.DOScale(Vector3.one, 1).OnComplete(() =>
            {
                starScaleTween = null;
            }).SetEase(Ease.Linear);
        }

        public override void BeKilled()
        {
            if (starTween != null)
            {
                // Kill(true) completes the tween, so its OnComplete still runs: the star returns
                // to the pool and the stars are still counted even though the soldier dies
                // mid-flight.
                starTween.Kill(true);
            }

            if (starScaleTween != null)
            {
                // This kill does not complete the tween; its callback only clears the field.
                starScaleTween.Kill();
            }
            Trunk.TimerMgr.ClearTimer(_onShootTimer);
            base.BeKilled();
        }

        public override void OnAttack()
        {
            base.OnAttack();
        }

        public override void OnShoot()
        {
            if (CurEnmeys.Count > 0)
            {
                // The bullet callback is empty; damage comes from the timer below instead.
                View.OnShoot(this, CurEnmeys, GetBulletName(), (s,bs)=>
                {
                });
                // Only the latest timer id is stored, so each new shot overwrites the previous
                // one.
                _onShootTimer = Trunk.TimerMgr.DoOnce(240, () =>
                {
                    Trunk.TimerMgr.ClearTimer(_onShootTimer);
                    for (int i = 0; i < CurEnmeys.Count; i++)
                    {
                        var enemy = CurEnmeys[i];
                        if (!enemy.CanBeAttack())
                        {
                            continue;
                        }
                    
                        // Damage lands at the enemy's transform position, not at a body point.
                        enemy.BeAttack(this, enemy.View.transform.position, 100);
                    }
                });
            }
        }
    }
}
