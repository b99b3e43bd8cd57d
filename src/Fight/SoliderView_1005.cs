/*
 * Gives one soldier type its own attack effect name and the role_attack2 attack animation, while
 * Init simply forwards to the shared SoliderView and everything else is inherited.
 */
namespace Fight
{
    public class SoliderView_1005 : SoliderView
    {
        public override void Init(SoliderModel model, ECampType campType, bool showLittle = true)
        {
            base.Init(model, campType, showLittle);
        }

        public override string OnAttackEffectName()
        {
            return "Solider1005_Attack";
        }
        
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }
    }
}
