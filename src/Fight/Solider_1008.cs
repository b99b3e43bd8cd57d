/*
 * Builds a summoner. When its skill completes, it creates a level-matched 1008 unit with no
 * skills, scales that unit by the skill value and places it beside itself. It tracks the unit in
 * Summoners until it is killed.
 */
using Game;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    public class Solider_1008 : SoliderBase
    {
        public List<SoliderBase> Summoners = new List<SoliderBase>();
        public Solider_1008(SoliderModel model) : base(model)
        {
            // The guard allows a model with no skills, such as a summoned copy, to be built.
            if (SkillCtrl.OwnSkills != null && SkillCtrl.OwnSkills.Count > 0)
                SkillCtrl.OwnSkills[0].Model.SetSkillCD(2f);
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets) 
        {
            SoliderModel model = new SoliderModel(1008, Model.SoliderLv, 1);
            if (FightManager.Instance.FightType == EFightType.Risk && View.CampType == ECampType.Blue)
                model.RefreshRoguelike();
            model.Skills = null;
            SoliderBase obj = SoliderCtrl.CreateSolider(model);
            obj.BeKilledCallBack += (e) =>
            {
                if (Summoners != null && Summoners.Count > 0)
                {
                    Summoners.Remove(e);
                }
            };
            // Applied after creation; a skill value of 50 passes 0.5 to RefreshModel.
            model.RefreshModel(skill.Model.SkillCurrentValue / 100f);
            // Offset toward its own side: a blue unit at (2, 0, 0) places the summon at (1.5, 0.3,
            // 0.3).
            Vector3 temp_pos = new Vector3(View.transform.position.x + (View.CampType == ECampType.Blue ? -0.5f : 0.5f), View.transform.position.y + 0.3f, View.transform.position.z + 0.3f);
            obj.View.transform.position = temp_pos;
            Summoners.Add(obj);
            StateCtrl.SwitchState(ESoliderState.Idle);
        }
    }
}
