/*
 * Holds one skill's settings, copied from a SkillM record when it is built, along with the
 * caster's skill level. The constructor also picks the effect value that matches that level from
 * the record's value list. SetSkillCD can later replace the cooldown or put the record's base
 * cooldown back. The linked SkillM stays referenced so that base values can be read again.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 技能
    /// </summary>
    public class SkillModel
    {
        /// ID
        public int SkillId { get; private set; }

        /// 等级
        public int SkillLv { get; private set; }

        /// CD
        public float SkillCD { get; private set; }

        /// 作用距离(施法距离+始发位移)
        public float SkillDistance { get; private set; }

        /// 释放技能的过程用时
        public float SkillDuration { get; set; }

        /// 技能目标上限
        public float SkillMaxTargetNum { get; private set; }

        /// 技能作用范围
        public float SkillArea { get; private set; }

        /// 技能目标类型(敌方，友方，第三方，自己)
        public float SkillFireType { get; private set; }

        /// 前摇时间
        public float SkillReadyTime { get; private set; }

        /// 技能丢失的权重
        public int SkillWeight { get; private set; }

        /// 释放技能时是否禁移动
        public int SkillStopWalk { get; private set; }

        /// 技能效果数值(参数5)
        public int[] SkillValue { get;private set; }

        /// 技能效果数值(0固定值,1百分比)(参数4)
        public int SkillValueType { get; private set; }

        /// 通过技能等级计算出来的当前技能值
        public int SkillCurrentValue { get; private set; }

        /// 增加攻击次数
        public float SkillAddHitValue { get; private set; }

        public global::Skill SkillData;
        public SkillM SkillM;

        public SkillModel(int lv, SkillM skillm)
        {
            SkillM = skillm;
            SkillId = skillm.ID;
            SkillLv = lv;
            SkillCD = skillm.cd;
            SkillArea = skillm.area;
            SkillFireType = skillm.fireType;
            SkillDuration = skillm.dutration;
            SkillWeight = skillm.weight;
            // This is always 1 here and is not read from skillm.
            SkillStopWalk = 1;
            // A null list from the record becomes an empty array, so the length check below sees
            // zero and skips the level lookup.
            SkillValue = skillm.values != null ? skillm.values : new int[0];
            SkillValueType = skillm.valueType;

            // With four or more values, the loop walks DataUtil.LevelIndexs from index 3 down to 0
            // and takes the value at the first threshold lv reaches. For example, with thresholds
            // 1,10,20,30 and lv 15, index 1 matches and SkillValue[1] is used. If lv is below
            // every threshold, or there are fewer than four values, SkillCurrentValue stays 0.
            if (SkillValue != null && SkillValue.Length >= 4)
            {
                for (int i = 3; i >= 0; i--)
                {
                    if (lv >= DataUtil.LevelIndexs[i])
                    {
                        SkillCurrentValue = SkillValue[i];
                        break;
                    }
                }
            }
        }

        public void SetSkillCD(float cd = 0f)
        {
            //这是cd刷新后的设置Cd,如果不是传入0表示有被动技使技能cd发生了变化
            SkillCD = cd == 0f ? SkillM.cd : cd;
        }
    }
}
