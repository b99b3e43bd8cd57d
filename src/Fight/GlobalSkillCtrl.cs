/*
 * Runs timed skill effects for the battle. SkillFire takes a queue of SkillEffectInfo entries and
 * wraps it in a pooled SkillEffect that plays the entries one after another. Each entry fires its
 * callbacks at fixed intervals until its duration ends. When the queue runs out, the effect
 * disposes itself and its callback removes it from SkillEffectList. OnUpdate must be called every
 * frame, since all timing counts Time.deltaTime. GlobalSkill separately places a pooled effect
 * object and picks living soldiers near a hit point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class GlobalSkillCtrl
    {
        public Transform GlobalEffectCont;
        public CampCtrl CampCtrl;
        public List<SkillEffect> SkillEffectList = new List<SkillEffect>();
        public GlobalSkillCtrl(CampCtrl CampCtrl, Transform GlobalEffectCont)
        {
            this.CampCtrl = CampCtrl;
            this.GlobalEffectCont = GlobalEffectCont;
        }
        public void SkillFire(Queue<SkillEffectInfo> SkillQueue)
        {
            // The queue must hold at least one entry, since Create dequeues the first at once and
            // Queue.Dequeue throws on an empty queue.
            SkillEffect skillEffect = SkillEffect.GetPooled();
            skillEffect.Create(SkillQueue, (SkillEffect effect) =>
            {
                SkillEffectList.Remove(effect);
            });
            SkillEffectList.Add(skillEffect);
        }
        public void SkillComplete(SoliderBase Firer)
        {
        }

        public void OnUpdate()
        {
            // Runs backwards because an effect that finishes disposes itself, and its callback
            // removes it from this list during the loop.
            for (int i = SkillEffectList.Count - 1; i >= 0; i--)
            {
                SkillEffectList[i].OnUpdate();
            }
        }
        public void Clear()
        {
            // Each OnDispose also removes its effect from the list through the callback, hence the
            // backward loop; the final Clear empties whatever remains.
            for(int i = SkillEffectList.Count - 1; i >= 0; i--)
            {
                SkillEffectList[i].OnDispose();
            }
            SkillEffectList.Clear();
        }
        public class GlobalSkill
        {
            List<SoliderBase> BeFire = new List<SoliderBase>();
            public List<SoliderBase> BeFirer;
            public SoliderBase Firer;
            public int SkillId;
            public Vector3 FirePos;
            public Vector3 HitPos;
            public Skill Skill;
            public ECampType CampType;
            public float Interval;
            public Action CompleteCallBack;
            GameObject SkillObj;
            public GlobalSkill(
                Skill Skill,
                Vector3 FirePos,
                Vector3 HitPos,
                SoliderBase Firer,
                ECampType CampType,
                float Interval,
                Action CompleteCallBack)
            {
                this.Skill = Skill;
                this.FirePos = FirePos;
                this.HitPos = HitPos;
                this.Firer = Firer;
                this.CampType = CampType;
                this.Interval = Interval;
                this.CompleteCallBack = CompleteCallBack;
            }
            public void CreateSkillView(Transform content)
            {
                SoliderEffect effectRow = Game.Trunk.ConfigMgr.SoliderEffectData.SoliderEffectDic[Skill.Model.SkillData.Skill_Ceffect];
                // Takes a pooled object named by the skill's effect row and places it at FirePos
                // in world space under content.
                SkillObj = Game.Trunk.PoolMgr.GetObj(effectRow.Effect_Name);
                SkillObj.transform.SetParent(content);
                SkillObj.transform.position = FirePos;
                // Blue faces the default direction; any other camp is turned 180 degrees around y.
                if (CampType == ECampType.Blue)
                {
                    SkillObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
                }
                else
                {
                    SkillObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
            }
            public float TimerCounter;
            float FireTime;
            public void OnUpdate(List<SoliderBase> BeFirer)
            {
                // The first hit comes at Interval, not at zero: with Interval 0.5, hits land at
                // 0.5, 1.0 and so on, at most one per frame, so a slow frame delays later hits.
                if (TimerCounter >= FireTime + Interval)
                {
                    OnTryFire(BeFirer);
                    FireTime += Interval;
                }
                // At Skill_Duration the callback runs and both counters reset, so further calls
                // start the cycle again.
                if (TimerCounter >= Skill.Model.SkillData.Skill_Duration)
                {
                    CompleteCallBack?.Invoke();
                    TimerCounter = 0;
                    FireTime = 0;
                }
                TimerCounter += Time.deltaTime;
            }
            private void OnTryFire(List<SoliderBase> BeFirer)
            {
                // BeFire is cleared on each fire, so it holds only the latest selection.
                BeFire.Clear();
                for (int i = 0; i < BeFirer.Count; i++)
                {
                    SoliderBase solider = BeFirer[i];
                    // Keeps living soldiers whose x is strictly closer to HitPos than Skill_Area;
                    // for example, area 2 with HitPos 5 takes x in (3, 7).
                    if (solider.SoliderState != ESoliderState.Death &&
                       Mathf.Abs(HitPos.x - solider.View.transform.position.x) < Skill.Model.SkillData.Skill_Area)
                    {
                        BeFire.Add(solider);
                    }
                }
            }
            public void OnDestroy()
            {
                if (SkillObj != null)
                {
                    Game.Trunk.PoolMgr.PutObj(SkillObj);
                }
            }
        }
        public class SkillEffect : Poolable<SkillEffect>
        {
            public Queue<SkillEffectInfo> SkillQueue = new Queue<SkillEffectInfo>();
            public SkillEffectInfo CurrentSkillEffect;
            public Action<SkillEffect> CompleteCallBack;
            public void Create(Queue<SkillEffectInfo> SkillQueue, Action<SkillEffect> CompleteCallBack)
            {
                // Keeps the caller's queue rather than a copy, so entries are dequeued from it.
                this.SkillQueue = SkillQueue;
                CurrentSkillEffect = SkillQueue.Dequeue();
                this.CompleteCallBack = CompleteCallBack;
            }

            public void OnUpdate()
            {
                if(CurrentSkillEffect != null)
                {
                    CurrentSkillEffect.OnUpdate();
                    // The next entry starts on the next frame; its start callback already ran when
                    // it was created.
                    if (CurrentSkillEffect.IsComplete)
                    {
                        if (SkillQueue.Count > 0)
                        {
                            CurrentSkillEffect = SkillQueue.Dequeue();
                        }
                        else
                        {
                            CurrentSkillEffect = null;
                            OnDispose();
                        }
                    }
                }
            }
            public override void OnDispose()
            {
                // Disposes only the entries still queued, then invokes the callback so the owner
                // drops this effect, then runs the base disposal.
                while (SkillQueue.Count > 0)
                {
                    CurrentSkillEffect = SkillQueue.Dequeue();
                    CurrentSkillEffect.OnDispose();
                }
                CurrentSkillEffect = null;
                CompleteCallBack?.Invoke(this);
                base.OnDispose();
            }
        }

        public class SkillEffectInfo : Poolable<SkillEffectInfo>
        {
            public SoliderBase Firer; 
            public List<SoliderBase> BeFirers;
            public float Duration;
            public float Interval;
            public Action<SoliderBase, List<SoliderBase>> SkillStartCallBack;
            public Action<SoliderBase, List<SoliderBase>> SkillFireCallBack;
            public Action<SoliderBase, List<SoliderBase>> SkillCompleteCallBack;
            public bool IsComplete = false;
            float TimeCounter = 0;
            float FireTime = 0;
            public void Create(
                SoliderBase Firer,
                List<SoliderBase> BeFirers,
                float Duration,
                float Interval,
                Action<SoliderBase, List<SoliderBase>> SkillStartCallBack,
                Action<SoliderBase, List<SoliderBase>> SkillFireCallBack,
                Action<SoliderBase, List<SoliderBase>> SkillCompleteCallBack) 
            {
                this.Firer = Firer;
                this.BeFirers = BeFirers;
                this.Duration = Duration;
                this.Interval = Interval;
                this.SkillStartCallBack = SkillStartCallBack;
                this.SkillFireCallBack = SkillFireCallBack;
                this.SkillCompleteCallBack = SkillCompleteCallBack;
                // The start callback fires here, at creation, not when the entry is dequeued.
                SkillStartCallBack?.Invoke(Firer, BeFirers);
                TimeCounter = 0;
                FireTime = 0;
                IsComplete = false;
            }
            public void OnUpdate()
            {
                if (IsComplete)
                    return;
                // Example: Duration 1 and Interval 0.5 give fires near 0.5 and 1.0. Fire is
                // checked before completion, so a frame that reaches 1.0 does both. Interval 0
                // fires every frame.
                if (TimeCounter >= FireTime + Interval)
                {
                    SkillFireCallBack?.Invoke(Firer, BeFirers);
                    FireTime += Interval;
                }
                if (TimeCounter >= Duration)
                {
                    SkillCompleteCallBack?.Invoke(Firer, BeFirers);
                    IsComplete = true;
                }
                TimeCounter += Time.deltaTime;
            }
            public override void OnDispose()
            {
                // Clears references so a pooled instance holds no soldiers or callbacks; Create
                // resets the counters on reuse.
                IsComplete = false;
                Firer = null;
                BeFirers = null;
                SkillStartCallBack = null;
                SkillFireCallBack = null;
                SkillCompleteCallBack = null;
                base.OnDispose();
            }
        }
    }
}
