/*
 * Drives one soldier's skills and buffs. The constructor builds a Skill subclass by reflection for
 * each id in the soldier's model. Each OnUpdate ticks every skill, queues one that is off cooldown
 * and idle into ReadySkills, and lets CheckFireSkills start the lowest-weight ready skill that
 * finds targets. CurrentSkill is the firing skill; a finished skill is released and the next one
 * is tried in the same frame. Buffs are also built by reflection, one per id, with completion
 * callbacks kept by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Fight
{
    public class SkillCtrl
    {
        public List<Skill> OwnSkills;
        public List<Skill> ReadySkills;
        public List<Buff> FireBuffs;
        public Skill CurrentSkill;
        public float SkillValue;
        public Soldier SoldierData;
        public SoliderBase Owner;
        Dictionary<int, Action<int>> CompleteCallBack = new Dictionary<int, Action<int>>();
        public Dictionary<int, int> SkillCounter;
        public SkillCtrl(SoliderBase soldier)
        {
            Owner = soldier;
            SkillCounter = new Dictionary<int, int>();
            OwnSkills = new List<Skill>();
            ReadySkills = new List<Skill>();
            CurrentSkill = null;
            if(soldier.Model.Skills != null)
            {
                for (int i = 0; i < soldier.Model.Skills.Length; i++)
                {
                    int skillId = soldier.Model.Skills[i];
                    // Each id needs a class named Fight.Skill_<id> taking (owner, id); if the name
                    // is not found, Type.GetType returns null and CreateInstance throws.
                    Skill skill = Activator.CreateInstance(Type.GetType("Fight.Skill_" + (skillId)), new object[] { Owner, skillId }) as Skill;
                    OwnSkills.Add(skill);
                }
            }
            FireBuffs = new List<Buff>();
        }
        public void OnUpdate()
        {
            for (int i= 0; i < OwnSkills.Count; i++)
            {
                OwnSkills[i].OnUpdate();
                // A skill is added only while ReadySkills is empty, so this loop adds at most one
                // per frame and OwnSkills order decides which.
                if (!OwnSkills[i].IsCDing && OwnSkills[i].SkillState == ESkillState.None)
                {
                    if (ReadySkills.Count <= 0)
                    {
                        ReadySkills.Add(OwnSkills[i]);
                    }
                }
            }
            CheckFireSkills();
            
            for (int i = 0; i < FireBuffs.Count; i++)
            {
                FireBuffs[i].OnUpdate();
            }
        }

        private void CheckFireSkills()
        {
            // 技能发射检测每次只攻击1个了
            if (ReadySkills.Count > 0 && IsFiring == false)
            {
                if (ReadySkills.Count > 1)
                {
                    // Sorts by ascending weight: weights 3 and 1 put the weight-1 skill first.
                    ReadySkills.Sort((Skill a, Skill b) =>
                    {
                        return a.Model.SkillWeight - b.Model.SkillWeight;
                    });
                }
                // Skills that find no targets stay in ReadySkills and are retried next frame.
                for (int i = 0; i < ReadySkills.Count; i++)
                {
                    TrySkillFire(ReadySkills[i]);
                    //进入后会变成正在攻击/治疗状态
                    if (IsFiring)
                    {
                        break;
                    }
                }
            }
            
            // do skill
            if (IsFiring == true)
            {
                // Once the current skill reports FireDone, it is finished and cleared, and the
                // ready list is tried again in the same frame so no frame is lost between skills.
                if(CurrentSkill.SkillState == ESkillState.FireDone)
                {
                    CurrentSkill.SkillDone();
                    CurrentSkill = null;
                }
                if (IsFiring == false)
                {
                    if (ReadySkills.Count > 1)
                    {
                        ReadySkills.Sort((Skill a, Skill b) =>
                        {
                            return a.Model.SkillWeight - b.Model.SkillWeight;
                        });
                    }
                    for (int i = 0; i < ReadySkills.Count; i++)
                    {
                        TrySkillFire(ReadySkills[i]);
                        if (IsFiring)
                        {
                            break;
                        }
                    }
                }
                
            }
        }
        public void TrySkillFire(Skill skill)
        {
            // 根据技能去找目标
            skill.CheckFireTarget();
            // Only a skill that found targets leaves ReadySkills and becomes CurrentSkill;
            // SkillValue keeps the skill's value at this moment.
            if (skill.SkillTargets.Count > 0)// 技能对应的目标对象  
            {
                if (ReadySkills.Contains(skill))
                {
                    ReadySkills.Remove(skill);
                }
                skill.SkillReady();
                CurrentSkill = skill;
                SkillValue = CurrentSkill.Model.SkillCurrentValue;// 攻击值/恢复值
            }
        }

        public bool IsFiring
        {
            get
            {
                return CurrentSkill != null;
            }
        }

        public bool FireBuff(int bufferId, SoliderBase solider, SoliderBase firer, Action<int> startCalBack = null, Action<int> completeCallBack = null)
        {
            // Firing a buff id that is already active first removes it and runs its completion
            // callback. This keeps one buff per id and stops the dictionary Add below from meeting
            // a duplicate key.
            RemoveBuff(bufferId);
            startCalBack?.Invoke(bufferId);
            CompleteCallBack.Add(bufferId, completeCallBack);
            Buff buffer = Activator.CreateInstance(Type.GetType("Fight.Buff_" + bufferId), new object[] { bufferId, solider, firer }) as Buff;
            // When the buff ends, it calls back into RemoveBuff, which runs the caller's
            // completion callback.
            buffer.completeCallBack = (int id)=> { RemoveBuff(id); };
            FireBuffs.Add(buffer);
            return buffer != null;
        }

        public bool FireBuff(int bufferId, SoliderBase solider, int bufferValue, Action<int> startCalBack = null, Action<int> completeCallBack = null)
        {
            RemoveBuff(bufferId);
            startCalBack?.Invoke(bufferId);
            CompleteCallBack.Add(bufferId, completeCallBack);
            // Same as the overload above, but the buff class gets a value instead of a firer, so
            // Fight.Buff_<id> needs a matching constructor.
            Buff buffer = Activator.CreateInstance(Type.GetType("Fight.Buff_" + bufferId), new object[] { bufferId, solider, bufferValue }) as Buff;
            buffer.completeCallBack = (int id) => { RemoveBuff(id); };
            FireBuffs.Add(buffer);
            return buffer != null;
        }

        public void RemoveBuff(int bufferId)
        {
            Action<int> complete;
            // The stored callback runs before the buff's own BuffRemove.
            if (CompleteCallBack.TryGetValue(bufferId, out complete))
            {
                complete?.Invoke(bufferId);
                CompleteCallBack.Remove(bufferId);
            }
            Buff buff = FireBuffs.Find((Buff a) => { return a.bufferId == bufferId; });
            if(buff != null)
            {
                buff.BuffRemove();
            }

            // Removing null when no buff was found leaves the list unchanged.
            FireBuffs.Remove(buff);
        }
        public bool GetBuff(int bufferId)
        {
            Buff buff = FireBuffs.Find((Buff a) => { return a.bufferId == bufferId; });
            return buff != null;
        }
    }
}
