/*
 * Cuts the first owned skill's cooldown to 0.01 at construction and reports that a skill trigger
 * effect should play. When a skill starts, it goes straight to the base class's trigger handling.
 */
using Game;
using System.Collections.Generic;

namespace Fight
{
    /// <summary>
    /// 获取资源
    /// </summary>
    public class Solider_1001 : SoliderBase
    {
        public Solider_1001(SoliderModel model) : base(model)
        {
            // Assumes the model gives this unit at least one skill.
            SkillCtrl.OwnSkills[0].Model.SetSkillCD(0.01f);
        }
    
        protected override bool PlaySkillTriggerEffect() { return true; }
        public override void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {
            base.OnSkillTrigger(skill, targets);
        }

	    public override void OnUpdate()
        {
            base.OnUpdate();
        }
    }
}
