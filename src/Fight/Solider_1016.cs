/*
 * The skill puts this soldier into a taunt control state whose length grows with level. The
 * soldier is invincible while that taunt lasts. Skill complete and skill trigger do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Fight
{
    //圣骑士 攻击所有敌人，不同等级嘲讽时间不同,受所有敌方攻击
    public class Solider_1016:SoliderBase
    {
        public Solider_1016(SoliderModel model) : base(model)
        {
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }

        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            // Taunt time by level: below 6 gives 3, 6 to 9 gives 4, 10 to 13 gives 5, 14 and up
            // gives 6.
            float taunttime = 3f;
            if (Model.SoliderLv >= 14)
            {
                taunttime = 6f;
            }
            else if (Model.SoliderLv >= 10)
            {
                taunttime = 5f;
            }
            else if (Model.SoliderLv >= 6)
            {
                taunttime = 4f;
            }
            else
            {
                taunttime = 3f;
            }
            // This replaces the base skill start, so the soldier goes straight into BeCtrl instead
            // of a skill state.
            StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] {ECtrlType.Taunt,taunttime});
        }

        public override bool IsInvincible()
        {
            // The cast relies on the BeCtrl state object being a SoliderState_BeCtrl. Any other
            // control type is not invincible.
            if (SoliderState == ESoliderState.BeCtrl && (StateCtrl.CurrentState as SoliderState_BeCtrl).CtrlType == ECtrlType.Taunt)
            {
                return true;
            }

            return false;
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
            
        }
        
        public override void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
           
        }
    }
}
