/*
 * Holds this soldier's alternate Spine skeletons and switches the shared Skeleton reference
 * between them. Crazy hides the current skeleton and swaps in the BZ counterpart of whichever form
 * is active. RefreshReBornBlood pushes the model's blood values to the bar after Solider_6006
 * doubles them.
 */
using Game;
using Spine.Unity;
using System;
using Fight;
using Spine;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 猴子
    /// </summary>
    public class SoliderView_6006 : SoliderView
    {
        /// <summary>
        /// First form; Solider_6006.Born shows it and makes it the active Skeleton.
        /// </summary>
        public SkeletonAnimation Skeleton1;
        /// <summary>
        /// Second form; Solider_6006 swaps it in when its growth tween ends.
        /// </summary>
        public SkeletonAnimation Skeleton2;
        /// <summary>
        /// Counterpart that Crazy installs in place of Skeleton1 when Skeleton1 is active.
        /// </summary>
        public SkeletonAnimation Skeleton1BZ;
        public SkeletonAnimation Skeleton2BZ;
        
        public override void Crazy()
        {
            // After a swap the Skeleton1 or Skeleton2 field itself points at the BZ object, so
            // later code that reads these fields works on the BZ version.
            if (Skeleton1.gameObject.activeSelf && Skeleton1BZ != null)
            {
                Skeleton.gameObject.SetActive(false);
                Skeleton1 = Skeleton1BZ;
                Skeleton = Skeleton1BZ;
                Skeleton.gameObject.SetActive(true);
            }
            if (Skeleton2.gameObject.activeSelf && Skeleton2BZ != null)
            {
                Skeleton.gameObject.SetActive(false);
                Skeleton2 = Skeleton2BZ;
                Skeleton = Skeleton2BZ;
                Skeleton.gameObject.SetActive(true);
            }
        }
        public void RefreshReBornBlood()
        {
            if (BloodUI != null)
            {
                // Does nothing when no blood bar is attached.
                BloodUI.RefreshBlood(Model.CurBlood, Model.CurMaxBlood);
            }
        }
        public override string OnAttackEffectName()
        {
            return "Solider6006_Attack";
        }
        public override string OnAttackEffectAni()
        {
            return "role_attack2";
        }

        public override void Skill(Action onSkillStartCallBack, Action onSkillTriggerCallBack, Action onSkillCompleteCallBack)
        {
            CreateTalk = false;
            base.Skill(onSkillStartCallBack, onSkillTriggerCallBack, onSkillCompleteCallBack);
        }

        public override void OnAttackTrigger(TrackEntry trackEntry, Spine.Event e)
        {
            if (Skeleton.AnimationState.GetCurrent(0).Animation.Name.CompareTo(AttackAniName) == 0)
            {
                OnAttackTriggerCallBack?.Invoke();
            }
        }
    }
}
