/*
 * While CanWalk is false, it searches for enemies within Model.HitDistance each update and raises
 * StartAttackCallBack when any are found, then runs the base update.
 */
using UnityEngine;

namespace Fight
{
    public class Solider_6004 : SoliderBase
    {
        public Solider_6004(SoliderModel model) : base(model)
        {
           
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
    }
}
