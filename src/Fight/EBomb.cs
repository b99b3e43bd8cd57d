/*
 * Plays a set of Spine animations whenever the object is enabled, reports the end of the last one
 * through the callback given to Create, and hits nearby living enemies when OnTriggerHit is
 * called. Create may run after OnEnable, because the callback is only read when the animation
 * finishes.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Spine;

namespace Fight
{
    public class EBomb : MonoBehaviour
    {
        public SkeletonAnimation[] Skeleton;
        public string[] AniName;
        public bool IsRecycle;
        public bool IsHit;
        System.Action CompleteCallBack;
        /// <summary>
        /// Stores the callback that OnBombComplete invokes. A later call replaces the earlier
        /// callback.
        /// </summary>
        public void Create(System.Action completeCallBack)
        {
            CompleteCallBack = completeCallBack;
        }
        void OnEnable()
        {
            PlayAnimation();
        }
        void PlayAnimation()
        {            
            // AniName is indexed in step with Skeleton, so it needs at least as many entries. Only
            // the last skeleton's Complete event is watched, and removing the handler before
            // adding it keeps one subscription when a pooled object is enabled again.
            for (int i = 0; i < Skeleton.Length; i++)
            {
                Skeleton[i].Initialize(true);
                Skeleton[i].AnimationState.SetAnimation(0, AniName[i], false);
                if (i == this.Skeleton.Length - 1)
                {
                    Skeleton[i].AnimationState.Complete -= OnBombComplete;
                    Skeleton[i].AnimationState.Complete += OnBombComplete;
                }

                    
            }
        }

        protected virtual void OnBombComplete(TrackEntry trackEntry)
        {
            CompleteCallBack?.Invoke();
        }
        public void OnTriggerHit(SoliderBase triger)
        {
            // Enemies come from the other camp's pool: a Blue trigger hits Red soldiers, and any
            // other camp hits Blue.
            var enemies = triger.View.CampType == ECampType.Blue? triger.View.FightMgr.CampCtrl.RedCamp.SoliderCtrl.SelfSoliderPool : triger.View.FightMgr.CampCtrl.BlueCamp.SoliderCtrl.SelfSoliderPool;
            for (int i = 0; i < enemies.Count; i++)
            {
                var solider = enemies[i];
                // Dead soldiers are skipped, as are soldiers more than 1 unit from this object.
                if (solider.SoliderState != ESoliderState.Death && solider.View.GetDistance(transform) <=1)
                {
                    solider.BeAttack(triger,solider.View.BodyPoint.position);
                    // Damage comes from BeAttack with the trigger as attacker; a soldier left at
                    // zero or less blood is then killed here.
                    if (solider.Model.CurBlood <= 0)
                    {
                        solider.BeKilled();
                    }
                }
            }
        }

        public List<SoliderBase> GetSoliderByArea(Vector3 center)
        {
            return null;
        }
    }
}
