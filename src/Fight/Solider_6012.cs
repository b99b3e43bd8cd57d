/*
 * Before the base update, a unit that cannot walk searches within its hit distance and raises
 * StartAttackCallBack on every update that finds an enemy.
 */
using UnityEngine;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// 毒影忍者
    /// </summary>
    public class Solider_6012 : SoliderBase
    {
        public Solider_6012(SoliderModel model) : base(model)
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
        #endregion

    }
}
