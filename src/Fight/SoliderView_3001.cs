/*
 * Shows a soldier whose look is switched between the newCar and BadCar objects. Init adds a
 * Red-camp depth offset for the skeleton, and GetDistance uses x only. BeKilled runs a timed bomb
 * and wreck swap, and ReBorn restores the intact set.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using Sequence = DG.Tweening.Sequence;

namespace Fight
{
    public class SoliderView_3001 : SoliderView
    {
        public Transform CampSprite;
        
        public GameObject BadCar;
        public GameObject newCar;

        public GameObject BombEffect;
        private void OnEnable()
        {
            
        }
        
        /// <summary>
        /// Ignores y and z: with this view at x=2, s at x=5 or at x=-1 both give 3.
        /// </summary>
        public override float GetDistance(Transform s)
        {
            return Math.Abs(s.position.x - transform.position.x);
        }
        
        public override void Init(SoliderModel model, ECampType campType, bool showLittle = true)
        {
            base.Init(model, campType, showLittle);
            CampSprite.position = new Vector3(CampSprite.position.x, CampSprite.position.y, CampSprite.position.z);
            // Only the Red camp moves its skeleton, to 0.001 below CampSprite's z so the two never
            // share a depth; other camps keep the skeleton where the base left it.
            if (campType == ECampType.Red)
                Skeleton.transform.position = new Vector3(Skeleton.transform.position.x, Skeleton.transform.position.y, CampSprite.position.z - 0.001f);
        }

        public override void Skill(Skill skill, List<SoliderBase> targets,
            Action onStartCallBack = null, 
            Action onTriggerCallBack = null, 
            Action onCompleteCallBack = null)
        {
            base.Skill(skill, targets,
                onStartCallBack, 
                onTriggerCallBack, 
                onCompleteCallBack);
        }

        public override void BeHit(int value, Vector2 hitPoint, SoliderBase solider)
        {
            base.BeHit(value, hitPoint, solider);
        }
        
        /// <summary>
        /// Replaces the base death handling, since base.BeKilled is not called; the blood bar is
        /// destroyed at once and the bomb shows immediately.
        /// </summary>
        public override void BeKilled()
        {
            
            ClearEffect();
            UnityEngine.Object.Destroy(BloodUI.gameObject);
            // After a TimerMgr delay of 333 the wreck appears and the intact car and skeleton
            // hide; the bomb is switched off later at 933, so the two overlap.
            Game.Trunk.TimerMgr.DoOnce(333, () =>
            {
                BadCar.SetActive(true);
                newCar.SetActive(false);
                Skeleton.gameObject.SetActive(false);
            });
            
            BombEffect.SetActive(true);
            Game.Trunk.TimerMgr.DoOnce(933, () =>
            {
                BombEffect.SetActive(false);
            } );
        }

        public void ReBorn()
        {
            BadCar.SetActive(false);
            newCar.SetActive(true);
            Skeleton.gameObject.SetActive(true);
            BombEffect.SetActive(false);
        }
    }
}
