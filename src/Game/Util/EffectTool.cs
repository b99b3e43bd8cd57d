/*
 * Plays pooled visual effects and keeps registries of the tracked ones so they can be stopped
 * singly, per owner, or all at once. The tracked PlayEffect takes an object from PoolMgr, places
 * it, starts its Animator or Spine animation, wraps it in a pooled EffectInfo and files that under
 * its owner or, with no owner, under the effect object itself. StopEffect, ClearOwnerEffect and
 * ClearAllEffect call OnDispose on entries and drop them from the registries. The short PlayEffect
 * overloads track nothing and only schedule a timer that puts the object back into PoolMgr.
 */
using Fight;
using System;
using System.Collections.Generic;
using static Game.Trunk;
using UnityEngine;
using Spine.Unity;
using Object = System.Object;

namespace Game.Util
{
    public class EffectTool
    {
       /// <summary>
       /// Effects grouped by the owner given to the tracked PlayEffect; an owner's list is created
       /// on its first effect and the key stays until ClearOwnerEffect or ClearAllEffect removes
       /// it.
       /// </summary>
       private static Dictionary<GameObject, List<EffectInfo>> EffectOwnerDic = new();
       /// <summary>
       /// Effects played with no owner, keyed by the effect object; playing the same pooled object
       /// again without an owner replaces the earlier entry.
       /// </summary>
       private static Dictionary<GameObject, EffectInfo> EffectDic = new();
       
       /// <summary>
       /// 带归属的特效播放
       /// </summary>
       public static EffectInfo PlayEffect(string effectName, string aniName, EEffectType type, EEffectModel model, Transform effectParent,
            Vector3 pos, bool isWorld, int recycleTime = -1, GameObject owner = null, Action<EffectInfo> callBack = null)
        {
            var effect = PoolMgr.GetObj(effectName);

            effect.transform.SetParent(effectParent);
            // isWorld decides whether pos is a world position or relative to effectParent; scale
            // and rotation are then reset so a pooled object does not keep values from an earlier
            // use.
            if (isWorld)
            {
                effect.transform.position = pos;
            }
            else
            {
                effect.transform.localPosition = pos;
            }

            effect.transform.localScale = Vector3.one;
            effect.transform.localRotation = Quaternion.identity;

            // Only the Animatior and Spin types start an animation; the loop flag is true only for
            // EEffectModel.Loop.
            if (type == EEffectType.Animatior)
            {
                PlayAnimator(effect, aniName, model == EEffectModel.Loop);
            }
            else if (type == EEffectType.Spin)
            {
                PlaySpine(effect, aniName, model == EEffectModel.Loop);
            }

            var effectInfo = Poolable<EffectInfo>.GetPooled();
            effectInfo.Effect = effect;
            effectInfo.Owner = owner;

            // With a positive recycleTime the timer first hands the EffectInfo to callBack, then
            // stops it, passing the owner so the owner-list entry is found; zero or negative
            // values leave the effect running until stopped by hand.
            if (recycleTime > 0)
            {
                effectInfo.TimerKey = TimerMgr.DoOnce<EffectInfo, GameObject>(recycleTime, (info, solider) =>
                {
                    callBack?.Invoke(info);
                    StopEffect(info.Effect, solider);
                }, effectInfo, owner);
            }

            if (owner != null)
            {
                EffectOwnerDic.TryGetValue(owner,out var effectList);
                if (effectList == null)
                {
                    effectList = new List<EffectInfo>();
                }
                effectList.Add(effectInfo);
                EffectOwnerDic[owner] = effectList;
            }
            else
            {
                EffectDic[effect] = effectInfo;
            }
            
            return effectInfo;
        }

        /// <summary>
        /// 停止特效播放
        /// </summary>
        public static void StopEffect(GameObject effect, GameObject owner = null)
        {
            // Both registries are searched; in an owner list the match is on the Effect field and
            // only the first match is disposed. Without an owner, owned entries are left
            // untouched.
            if (EffectDic.ContainsKey(effect))
            {
                EffectDic[effect].OnDispose();
                EffectDic.Remove(effect);
            }
            if (owner != null && EffectOwnerDic.ContainsKey(owner))
            {
                var result = EffectOwnerDic[owner].Find(a => a.Effect == effect);
                if (result != null)
                {
                    result.OnDispose();
                    EffectOwnerDic[owner].Remove(result);
                }
            }
        }
        
        /// <summary>
        /// 停止特效播放
        /// </summary>
        public static void StopEffect(EffectInfo effectInfo,GameObject owner = null)
        {
            // An info whose Effect is null returns at once, so neither registry is touched for it.
            if (effectInfo.Effect == null)
                return;
            if (EffectDic.ContainsKey(effectInfo.Effect))
            {
                EffectDic[effectInfo.Effect].OnDispose();
                EffectDic.Remove(effectInfo.Effect);
            }
            
            if (owner !=null && EffectOwnerDic.ContainsKey(owner))
            {
                // Owned entries are matched by reference to this EffectInfo, not by its effect
                // object.
                var result = EffectOwnerDic[owner].Find(a => a == effectInfo);
                if (result != null)
                {
                    result.OnDispose();
                    EffectOwnerDic[owner].Remove(effectInfo);
                }
            }
        }
        
        
        /// <summary>
        /// 清除归属上的所有特效
        /// </summary>
        public static void ClearOwnerEffect(GameObject owner)
        {
            // An owner with no registered effects is a no-op; otherwise every entry is disposed
            // before the whole list is dropped.
            if (EffectOwnerDic.TryGetValue(owner, out var lis))
            {
                for (int i = 0; i < lis.Count; i++)
                {
                    lis[i].OnDispose();
                }
                EffectOwnerDic.Remove(owner);
            }
        }

        /// <summary>
        /// 清除所有特效
        /// </summary>
        public static void ClearAllEffect()
        {
            // Entries are disposed while iterating and each dictionary is cleared only afterwards,
            // since changing a Dictionary during foreach throws.
            foreach (var effect in EffectDic)
            {
                effect.Value.OnDispose();
            }
            EffectDic.Clear();
            
            foreach (var lis in EffectOwnerDic)
            {
                for (int i = 0; i < lis.Value.Count; ++i)
                {
                    lis.Value[i].OnDispose();
                }
            }
            EffectOwnerDic.Clear();
        }

        /// <summary>
        /// 播放一次性特效(父节点为空，在主UI上，不以战斗进行而影响)
        /// </summary>
        public static GameObject PlayEffect(string name,Transform effectParent,int recycleTime = -1)
        {
            var effect = PoolMgr.GetObj(name);
            effect.transform.SetParent(effectParent);
            effect.transform.localPosition = Vector3.zero;
            int timerKey = 0;
            // The closure reads timerKey only when the timer fires, by which time DoOnce has
            // returned and the key is assigned.
            timerKey = TimerMgr.DoOnce(recycleTime, delegate
            {
                PoolMgr.PutObj(effect);
                TimerMgr.ClearTimer(timerKey);
            });
            return effect;
        }

        /// <summary>
        /// Same as the overload above, but places the object at a world position instead of the
        /// parent's origin.
        /// </summary>
        public static GameObject PlayEffect(string name, Transform effectParent, Vector3 position, int recycleTime = -1)
        {
            var effect = PoolMgr.GetObj(name);
            effect.transform.SetParent(effectParent);
            effect.transform.position = position;
            int timerKey = 0;
            timerKey = TimerMgr.DoOnce(recycleTime, delegate
            {
                PoolMgr.PutObj(effect);
                TimerMgr.ClearTimer(timerKey);
            });
            return effect;
        }

        /// <summary>
        /// Also sets a local rotation from Euler angles in degrees.
        /// </summary>
        public static GameObject PlayEffect(string name, Transform effectParent, Vector3 position, Vector3 rotation, int recycleTime = -1)
        {
            var effect = PoolMgr.GetObj(name);
            effect.transform.SetParent(effectParent);
            effect.transform.position = position;
            effect.transform.localRotation = Quaternion.Euler(rotation);
            int timerKey = 0;
            timerKey = TimerMgr.DoOnce(recycleTime, delegate
            {
                PoolMgr.PutObj(effect);
                TimerMgr.ClearTimer(timerKey);
            });
            return effect;
        }

        public static void PlayAnimator(GameObject effect, string aniName, bool isLoop)
        {
            // The search includes inactive children; Play restarts the named state on layer 0 from
            // normalized time 0, so a reused effect begins at its first frame.
            var animator = effect.GetComponentInChildren<Animator>(true);

            if (animator != null)
            {
                //播放动画
                animator.Play(aniName, 0, 0);
            }
            else
            {
                Debug.LogError(effect.name + " Has No Animator!");
            }
        }

        public static void PlaySpine(GameObject effect, string aniName, bool isLoop)
        {
            // Initialize(true) rebuilds the skeleton state before track 0 is set, so a pooled
            // object starts fresh rather than continuing its previous animation.
            var spine = effect.GetComponentInChildren<SkeletonAnimation>(true);
            if (spine != null)
            {
                spine.Initialize(true);
                spine.AnimationState.SetAnimation(0, aniName, isLoop);
            }
            else
            {
                Debug.LogError(effect.name + " Has No Animator!");
            }
        }
        
        public static void UIPlaySpine(GameObject effect, string aniName, bool isLoop)
        {
            // Same flow as PlaySpine, for the UI SkeletonGraphic component.
            var spine = effect.GetComponentInChildren<SkeletonGraphic>(true);
            if (spine != null)
            {
                spine.Initialize(true);
                spine.AnimationState.SetAnimation(0, aniName, isLoop);
            }
            else
            {
                Debug.LogError(effect.name + " Has No Animator!");
            }
        }
    }
}
