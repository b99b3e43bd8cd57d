/*
 * Self-targeting skill: CheckFireTarget puts the owner into SkillTargets only while it is alive
 * and has enemies in CurEnmeys, and SkillFire then calls SetSkillCD(0) and passes that list to
 * SkillOwner.Skill.
 */
namespace Fight
{
    /// <summary>
    /// 誓死不怕被动
    /// </summary>
    public class Skill_1001 : Skill
    {
        public Skill_1001(SoliderBase owner,int skillId) : base(owner, skillId)
        {
        }

        public override void SkillFire()
        {
            base.SkillFire();
            if (SkillTargets.Count > 0)
            {
                Model.SetSkillCD(0);
                SkillOwner.Skill(this,SkillTargets, null);
            }
        }

        public override void CheckFireTarget()
        {
            SkillTargets.Clear();
            // Both tests must pass. A dead owner, or a living owner with no enemies, leaves the
            // list empty, so SkillFire does nothing.
            if(SkillOwner.SoliderState != ESoliderState.Death && SkillOwner.CurEnmeys.Count > 0)
            {//自身死亡根本不会释放战
                SkillTargets.Add(SkillOwner);
            }
        }

        public override void SkillDone()
        {
            base.SkillDone();
        }
    }
}
