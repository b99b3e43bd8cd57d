/*
 * A unit that, while Idle, starts walking or attacking when it is queried for hits or when
 * SoliderCtrl.SearchSoliderToSolider(1, this, 3.5f) finds someone; the update path also calls
 * FightSummonAll on the red camp.
 */
using UnityEngine;

namespace Fight
{
    public class Solider_10001 : SoliderBase
    {
        public Solider_10001(SoliderModel model) : base(model)
        {
        }

        public override bool CanBeHit()
        {
            // Asking whether it can be hit wakes an idle unit: it attacks when it has enemies and
            // walks otherwise.
            if (SoliderState == ESoliderState.Idle)
            {
                if (CurEnmeys.Count <= 0)
                {
                    StateCtrl.SwitchState(ESoliderState.Walk);
                }
                else
                {
                    StateCtrl.SwitchState(ESoliderState.Attack);
                }
            }
            return base.CanBeHit();
        }

        public override void BeKilled()
        {
            base.BeKilled();
        }

        public override void OnUpdate()
        {
            base.OnUpdate();
            var target = SoliderCtrl.SearchSoliderToSolider(1, this, 3.5f);
            if (target != null)
            {
                // Acts only in Idle with no enemies; because the state becomes Walk, the summon
                // runs once per wake-up.
                if (SoliderState == ESoliderState.Idle)
                {
                    if (CurEnmeys.Count <= 0)
                    {
                        StateCtrl.SwitchState(ESoliderState.Walk);
                        FightManager.Instance.CampCtrl.RedCamp.FightSummonAll();
                    }
                }
            }
        }
    }
}
