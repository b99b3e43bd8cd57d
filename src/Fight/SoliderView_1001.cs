/*
 * Soldier view that returns its own attack effect name and effect animation name, and leaves skill
 * start to the base.
 */
namespace Fight
{
    public class SoliderView_1001 : SoliderView
    {
        protected override void OnSkillStart()
        {
            base.OnSkillStart();
        }

        public override string OnAttackEffectName()
        {
            return "Bullet_1001Bomb";
        }

        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
