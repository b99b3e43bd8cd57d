/*
 * Picks at most one ally: CheckFireTarget orders the owner's own pool by x and takes the first
 * living, wounded ally in range without buff 1002, and SkillFire then calls SetSkillCD(0) and
 * SkillOwner.Skill.
 */
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 恋里有你主动
    /// </summary>
    public class Skill_1002 : Skill
    {
        public Skill_1002(SoliderBase owner, int skillId) : base(owner, skillId)
        {
        }

        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count > 0)
            {
                Debug.Log("1002 Skill Trigger");
                Model.SetSkillCD(0);
                SkillOwner.Skill(this, SkillTargets, null);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            var pool = SkillOwner.SoliderCtrl.SelfSoliderPool;
            if (SkillOwner.View.CampType == ECampType.Blue)
            {//蓝方 由外到内
                // The sort works in place on SelfSoliderPool, so the shared list keeps this order
                // afterwards. With allies at x 1, 5 and 3, blue checks them as 5, 3, 1 and red
                // checks them as 1, 3, 5.
                pool.Sort((a, b) => -a.View.transform.position.x.CompareTo(b.View.transform.position.x));
            }
            else
            {//红方 由外到内
                pool.Sort((a, b) =>a.View.transform.position.x.CompareTo(b.View.transform.position.x));
            }
            for (int i = 0; i < pool.Count; i++)
            {
                var item = pool[i];
                var distance = Mathf.Abs(item.View.transform.position.x - SkillOwner.View.transform.position.x);
                // Range is measured on x only and includes the limit: an ally 4.0 away qualifies,
                // but one 4.1 away does not.
                if (distance <= 4f && !item.SkillCtrl.GetBuff(1002)
                    && item.SoliderState != ESoliderState.Death && item.Model.CurBlood < item.Model.CurMaxBlood)
                {
                    if (item.Model.SoliderId == 1004 && item.SoliderState == ESoliderState.Skill)
                    {//蛮族战士自身释放技能 不能被恋里有你buff 
                        // Skipped: allies later in the order are still checked.
                        continue;
                    }
                    SkillTargets.Add(item);
                    return;
                }
            }
        }

        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
