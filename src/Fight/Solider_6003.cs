/*
 * Attacks with a melee hit when soliderm.attackType is 0 and otherwise shoots Bullet_6003 at every
 * current enemy. While CanWalk is false, it searches within Model.HitDistance each update and
 * starts attacking when any enemy is found.
 */
using Game;
using UnityEngine;

namespace Fight
{
    public class Solider_6003 : SoliderBase
    {
        public Solider_6003(SoliderModel model) : base(model)
        {
        }

        public override void OnAttack()
        {
            if (Model.SoliderData.soliderm.attackType == 0)
            {
                OnHit();
            }
            else
            {
                OnShoot();
            }
        }

        public override void OnUpdate()
        {
            if (!CanWalk)
            {
                SearchEnemysNew(Model.HitDistance);
                if (CurEnmeys.Count > 0)
                {
                    StartAttackCallBack?.Invoke(this);
                }
            }
            base.OnUpdate();
        }

        public override void OnShoot()
        {
            if (CurEnmeys.Count > 0)
            {
                View.OnShoot(this, CurEnmeys, "Bullet_6003", (s , bs) =>
                {
                    for (var i = 0; i < bs.Count; i++)
                    {
                        var beshoot = bs[i];
                        // Targets that can no longer be attacked when the bullet lands are
                        // skipped; the rest take an attack at their TopPoint using the default
                        // percent.
                        if (!beshoot.CanBeAttack())
                        {
                            continue;
                        }
                        beshoot.BeAttack(this, beshoot.View.TopPoint.position);
                    }
                });
            }
        }
    }
}
