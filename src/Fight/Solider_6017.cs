/*
 * Builds a ranged soldier that fires Bullet_6017 through EffectTool at the first enemy. When the
 * bullet lands, it damages every attackable enemy then in CurEnmeys. A unit that cannot walk
 * searches its hit range each update and raises StartAttackCallBack when enemies are found.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 圣光治愈师
    /// </summary>
    public class Solider_6017 : SoliderBase
    {
        public Solider_6017(SoliderModel model) : base(model)
        {

        }

        #region 逻辑处理
        public override void OnShoot()
        {
            if (CurEnmeys.Count > 0)
            {
                var battleObj = CurEnmeys[0];
                // The hit callback reads CurEnmeys when the bullet lands, so it counts the enemies
                // present at that moment.
                var obj = EffectTool.Ins.Shoot(this, battleObj, "Bullet_6017", (s, bs) =>
                {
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
    }
}
