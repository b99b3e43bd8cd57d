/*
 * After its skill completes, this soldier spawns minions of model 2001 at its own level and tracks
 * them in Summoners. Spawns are 100 ms apart on the timer manager, and the batch is capped so the
 * tracked total at completion time does not pass five. Each minion gets half the caster's base hit
 * and blood, a random spot around the caster and a spawn effect. The caster goes idle at once
 * while the timers keep spawning.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace Fight
{
    public class Solider_1009:SoliderBase
    {
        /// <summary>
        /// Each minion removes itself from this list through its BeKilledCallBack, so Count is the
        /// number still alive and limits later batches.
        /// </summary>
        public List<SoliderBase> Summoners = new List<SoliderBase>();
        public Solider_1009(SoliderModel model) : base(model)
        {
        }

        public override void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
            // Spawn count by level: below 4 gives 2, 4 to 9 gives 3, 10 to 13 gives 4, 14 and up
            // gives 5.
            int maxCount = 2;
            if (Model.SoliderLv >= 14)
            {
                maxCount = 5;
            }
            else if (Model.SoliderLv >= 10)
            {
                maxCount = 4;
            }
            else if (Model.SoliderLv >= 4)
            {
                maxCount = 3;
            }

            // Count is read before any delayed spawn is added. Example: level 12 wants 4, but with
            // 3 alive only min(4, 2) = 2 are spawned.
            for (int i = 0; i < Math.Min(maxCount, 5 - Summoners.Count); i++)
            {
                // The delay is i*100 ms (0, 100, 200...), so minions appear one after another, not
                // all in the same frame.
                Game.Trunk.TimerMgr.DoOnce(i * 100, () =>
                {
                    var newModel = new SoliderModel(2001, Model.SoliderLv);
                    // With Skills null, the minion has no skill of its own.
                    newModel.Skills = null;
                    // The roguelike refresh applies only in Risk fights to blue-camp minions.
                    if (FightManager.Instance.FightType == EFightType.Risk && View.CampType == ECampType.Blue)
                    {
                        newModel.RefreshRoguelike();
                    }

                    var newSolider = SoliderCtrl.CreateSolider(newModel);
                    newSolider.BeKilledCallBack += (s) =>
                    {
                        if (Summoners != null && Summoners.Count > 0)
                            Summoners.Remove(s);
                    };
                    // Half, rounded up: a base hit of 25 gives 13.
                    newModel.BaseMaxHit = Mathf.CeilToInt(Model.BaseMaxHit * 0.5f);
                    newModel.BaseMaxBlood = Mathf.CeilToInt(Model.BaseMaxBlood * 0.5f);
                    // z is set equal to y, so depth ordering follows vertical position.
                    float z = View.transform.position.y - UnityEngine.Random.Range(-2.5f, 2.5f);
                    var newPos = new Vector3(View.transform.position.x + UnityEngine.Random.Range(-2f, 2f), z, z);
                    newSolider.View.transform.position = newPos;
                    Summoners.Add(newSolider);

                    // The effect sits 0.001 closer in z, so it draws in front of the new minion.
                    EffectTool.Ins.BulletBomb(
                        "Skill_1009Effect",
                        newPos - new Vector3(0, 0, 0.001f),
                        newSolider.View.EffectCont, View.CampType);
                });
            }

            StateCtrl.SwitchState(ESoliderState.Idle);
        }
    }
}
