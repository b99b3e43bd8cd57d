/*
 * Binds one soldier type to the shared SoliderView with no change in behaviour: Init and the
 * targeted Skill overload forward their arguments to the base, and attack names come from whatever
 * the base returns.
 */
using System;
using System.Collections.Generic;
using Spine;

namespace Fight
{
    public class SoliderView_1007 : SoliderView
    {
        public override void Init(SoliderModel model, ECampType campType, bool showLittle = true)
        {
            base.Init(model, campType, showLittle);
        }

        public override void Skill(Skill skill, List<SoliderBase> targets,
            Action onStartCallBack = null, 
            Action onTriggerCallBack = null, 
            Action onCompleteCallBack = null)
        {
            base.Skill(skill, targets, onStartCallBack, onTriggerCallBack, onCompleteCallBack);
        }
    }
}
