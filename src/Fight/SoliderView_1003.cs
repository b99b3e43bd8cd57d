/*
 * Soldier view that overrides only the attack effect name and effect animation name it returns.
 */
namespace Fight
{
    public class SoliderView_1003 : SoliderView
    {
        public override string OnAttackEffectName()
        {
            return "Solider1003_Attack";
        }

        public override string OnAttackEffectAni()
        {
            return "role_attack_baodian";
        }
    }
}
