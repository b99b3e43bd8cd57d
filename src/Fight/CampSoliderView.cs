/*
 * Camp soldier view that only shows a health bar. Init stores the model and creates the bar once,
 * and BeHit redraws it from the model's current and maximum blood. The walk, idle, attack, skill
 * and death calls do nothing.
 */
namespace Fight
{
	public class CampSoliderView : SoliderView
	{
		public override void Init(SoliderModel model, ECampType campType, bool showLittle = true)
		{
			Model = model;
			RefreshBlood();
		}

		public override void RefreshBlood()
		{
			// The bar is created only on the first call, so repeated refreshes reuse it. BeHit
			// uses BloodUI without a check, so Init must run before any hit.
			if (BloodUI == null)
			{
				BloodUI = Game.Trunk.PanelMgr.Get<Game.UI.UIFightPanel>().CreateBloodUI(CampType, false);
				BloodUI.gameObject.SetActive(true);
			}
		}

		public override void Walk()
		{

		}
		public override void Idle()
		{

		}

		public override void Attack(System.Action onAttackStartCallBack, System.Action onAttackTriggerCallBack, System.Action onAttackCompleteCallBack)
		{

		}
		public override void Skill(System.Action onSkillStartCallBack, System.Action onSkillTriggerCallBack, System.Action onSkillCompleteCallBack)
		{

		}

		public override void BeHit(int value, UnityEngine.Vector2 hitPoint, SoliderBase solider)
		{
            BloodUI.RefreshBlood(Model.CurBlood, Model.CurMaxBlood);
        }

		public override void BeKilled()
		{

		}
	}
}
