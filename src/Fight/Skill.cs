/*
 * A soldier's skill: its config model, its view, cooldown and firing state. The constructor loads
 * the config and creates the view class SkillView_<id> by reflection. The skill starts in
 * cooldown, and OnUpdate clears IsCDing after SkillCD seconds. SkillReady and SkillFire move
 * SkillState to ReadyFire and Fire, OnUpdate turns Fire into FireDone after SkillDuration, and
 * SkillDone resets it to None and restarts the cooldown. SkillTrigger applies the configured buff
 * to each target that accepts it, then plays the view on all of them.
 */
using Fight;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class Skill
    {
        //技能字表
        public SkillModel Model { get; private set; }
        //技能表现层初始化

        public SKillView View { get; private set; }
        public ESkillState SkillState;
        //-----------------
        public float CdTimeCounter;
        public float FireTimeCounter;
        //技能是否准备好
        public bool IsCDing { get; private set; }
        //可能的攻击目标
        public List<SoliderBase> SkillTargets;
        public SoliderBase SkillOwner;
        public Skill(SoliderBase owner, int skillId)
        {
            SkillM mSkillM = Game.Trunk.ConfigMgr.GetSkillM(skillId);
            Model = new SkillModel(owner.Model.SoliderLv, mSkillM);
            SkillV mSKillV = Game.Trunk.ConfigMgr.GetSkillV(skillId);
            // A class named Fight.SkillView_<skillId> must exist; when Type.GetType finds none it
            // returns null, and Activator.CreateInstance throws.
            View = Activator.CreateInstance(Type.GetType("Fight.SkillView_" + skillId), owner, mSKillV) as SKillView;
            this.CdTimeCounter = 0;
            this.FireTimeCounter = 0;
            this.SkillState = ESkillState.None;
            SkillTargets = new List<SoliderBase>();
            SkillOwner = owner;
            // Starting in cooldown makes a new skill wait one full SkillCD before its first use.
            IsCDing = true;
        }
        public virtual void OnUpdate()
        {
            if (IsCDing)
            {
                CdTimeCounter += Time.deltaTime;
                // The strict comparison needs the counter to pass SkillCD, and it resets to 0 when
                // the cooldown ends.
                if (CdTimeCounter > Model.SkillCD)
                {
                    IsCDing = false;
                    CdTimeCounter = 0;
                }
            }
            if (SkillState == ESkillState.Fire)
            {
                FireTimeCounter += Time.deltaTime;
                // FireDone is a signal for the caller; the skill stays in FireDone until SkillDone
                // resets it.
                if (FireTimeCounter >= Model.SkillDuration)
                {
                    SkillState = ESkillState.FireDone;
                    FireTimeCounter = 0;
                }
            }
        }
        //检测有无发出目标
        public virtual void CheckFireTarget()
        {
            SkillTargets.Clear();
        }
        //技能准备释放
        public virtual void SkillReady()
        {
            SkillState = ESkillState.ReadyFire;
        }
        //技能开始释放
        public virtual void SkillFire()
        {
            // A dead owner leaves the state unchanged, so the skill never enters Fire.
            if (SkillOwner.SoliderState == ESoliderState.Death)
                return;
            SkillState = ESkillState.Fire;
            FireTimeCounter = 0;
        }
        //释放技能时做什么
        public virtual void SkillTrigger(List<SoliderBase> soliders)
        {
            for (int i = 0; i < soliders.Count; i++)
            {
                var mSolider = soliders[i];
                // Targets refused by CanBeSkill get no buff but are still passed to the view
                // below.
                if (!mSolider.CanBeSkill(this))
                {
                    continue;
                }
                if (Model.SkillM.buff > 0)
                {
                    SkillTriggerBuff(Model.SkillM.buff, mSolider);
                }
            }
            this.View.SkillFire(soliders);



        }
        //打中后做什么
        public virtual void OnBeSkill(SoliderBase solider)
        {

        }
        public virtual void SkillTriggerBuff(int buff, SoliderBase beTrigger)
        {
            // Hands FireBuff the target, this skill's owner as firer, and two callbacks that call
            // EffectTool's BuffTrigger and BuffComplete for the target and buff id.
            beTrigger.SkillCtrl.FireBuff(buff, beTrigger, SkillOwner, (bufferId) =>
            {
                EffectTool.Ins.BuffTrigger(beTrigger, bufferId, false);
            },
            (bufferId) => {
                EffectTool.Ins.BuffComplete(beTrigger, bufferId);
            });
        }
        //技能释放完毕
        public virtual void SkillDone()
        {
            SkillTargets.Clear();
            CdTimeCounter = 0;
            FireTimeCounter = 0;
            SkillState = ESkillState.None;
            // Restarts the cooldown from 0 and empties the target list.
            IsCDing = true;
        }
    }
}
