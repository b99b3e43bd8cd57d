/*
 * Before the base update runs, a unit that cannot walk searches for enemies within its hit
 * distance and raises StartAttackCallBack on every update that finds any. The rest is SoliderBase.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 金钱剑客
    /// </summary>
    public class Solider_6007 : SoliderBase
    {

        public Solider_6007(SoliderModel model) : base(model)
        {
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
    }
}
