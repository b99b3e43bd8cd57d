/*
 * When the unit cannot walk, it searches within its hit distance and raises StartAttackCallBack on
 * every update that finds enemies. It also reports that it cannot be knocked back.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 守护精灵
    /// </summary>
    public class Solider_6011 : SoliderBase
    {
        public Solider_6011(SoliderModel model) : base(model)
        {
        }

        #region 逻辑处理
       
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

        public override bool CanBeKnockback()
        {
            return false;
        }
        #endregion
    }
}
