/*
 * Gives this soldier a 0.1 skill cooldown and makes it invincible through its skill. Skill start
 * switches it into the BeCtrl state with ECtrlType.Invincible. IsInvincible reports true only
 * while that control type is current. Neither OnSkillComplete nor SkillCompleteChange switches
 * state at skill end.
 */
using Game;
using System.Collections.Generic;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// 圣坛战士
    /// </summary>
    public class Solider_1004 : SoliderBase
    {
        public Solider_1004(SoliderModel model) : base(model)
        {
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.1f);
        }
           
        public override bool IsInvincible()
        {
            if (SoliderState == ESoliderState.BeCtrl && (StateCtrl.CurrentState as SoliderState_BeCtrl).CtrlType == ECtrlType.Invincible)
                return true;
            return false;
        }
        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            base.OnSkillStart(skill, targets);
            // The state receives the control type first and the skill's current value second.
            StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.Invincible, skill.Model.SkillCurrentValue});
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
        }
        
        #region 逻辑处理

        /// <summary>
        /// Returns false for SkillCompleteChange; with OnSkillComplete empty, the BeCtrl state from
        /// skill start is left in place.
        /// </summary>
        protected override bool SkillCompleteChange()
        {
            return false;
        }
        #endregion
    }
}
