/*
 * Builds a ranged soldier whose shot goes through View.OnShoot with the base bullet name. When the
 * view reports a hit, the shot damages every attackable enemy in CurEnmeys. A unit that cannot
 * walk searches its hit range each update and raises StartAttackCallBack when enemies are found.
 */
using UnityEngine;
using Fight;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// 奇美拉弓箭手
    /// </summary>
    public class Solider_6015 : SoliderBase
    {
        public Solider_6015(SoliderModel model) : base(model)
        {
        }

        #region 逻辑处理
        public override void OnShoot()
        {
            View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
            {
                if (CurEnmeys.Count > 0)
                {
                    for (int i = 0; i < CurEnmeys.Count; i++)
                    {
                        var cur_enemy = CurEnmeys[i];
                        // Skipped units stay in the list; kills are left to other code.
                        if (cur_enemy.CanBeAttack() == false)
                            continue;
                        cur_enemy.BeAttack(this, cur_enemy.View.TopPoint.position);
                    }
                }
            });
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
    }
}
