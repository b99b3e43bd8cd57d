/*
 * When the unit cannot walk, it searches its hit range and raises StartAttackCallBack whenever
 * enemies are found. Each attack is forced to use role_attack.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 不屈狂兵
    /// </summary>
    public class Solider_6010 : SoliderBase
    {
        private int _attackCount = 0;
        public Solider_6010(SoliderModel model) : base(model)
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

        public override void OnAttack()
        {
            // Set before base.OnAttack so the base attack plays role_attack.
            View.AttackAniName = "role_attack";
            base.OnAttack();
        }

        #endregion
    }
}
