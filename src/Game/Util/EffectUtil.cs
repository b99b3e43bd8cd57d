/*
 * Drives one Spine effect instance in battle: Create with a shooter and target, or Create with a
 * point for a bomb, plays the configured animation and sets parent and position according to
 * EffectType. FixedUpdate then moves or times bullets, calls the hit callback with the target when
 * a bullet arrives or a timed bullet bursts, and returns the object to PoolMgr after RecycleDelay
 * or when Spine reports completion, according to RecycleType. On impact a follow-up effect named
 * by NextEffect can be spawned through Fight.EffectTool. The static CreateEffectOnce methods play
 * one-shot Spine animations timed by a duration timer whose key is kept in SpineTimerKey until it
 * fires or ClearSpinKey runs.
 */
using Fight;
using System;
using System.Collections.Generic;
using Spine.Unity;
using static Game.Trunk;
using UnityEngine;

namespace Game.Util
{
    public class EffectUtil : MonoBehaviour
    {
        public SkeletonAnimation Skeleton;

        public string AniName; //动作名称
        public EffectType EffectType; //特效类型
        public RecycleType RecycleType; //回收类型
        public ParentType ParentType; //父节点类型
        public LoopType LoopType; //循环类型
        public float RecycleDelay; //回收时间

        public bool IsRotation; //是否旋转
        public string NextEffect; //下一个特效

        /// <summary>
        /// Filled by Create_Skill from HitInterval: the first value moves into TotalInterval and
        /// the rest stay here.
        /// </summary>
        private List<float> HitIntervals = new();

        //以下子弹专属
        public float BulletSpeed; //子弹直线速度
        /// <summary>
        /// Bullet2 mask tuning: Create_Bullet2 sets the mask's local x to its x scale divided by
        /// Bullet2MaskMaxSizeX, times Bullet2MaskMaxPotX.
        /// </summary>
        public float Bullet2MaskMaxSizeX;
        public float Bullet2MaskMaxPotX;
        public float Bullet2TBombDelay; //子弹2爆破特效延迟时间

        //以下技能专属
        public bool IsHit; //是否是命中特效
        public Vector4 HitArea; //命中范围信息
        public string HitInterval; //命中间隔(抛物线伤害)

        //以下公用
        public Fight.SoliderBase Trigger;
        public SoliderBase Target;
        public Vector3 FirePoint;
        public Vector3 EndPoint;
        public ECampType CampType; //触发的阵营

        private Action<SoliderBase, List<SoliderBase>> OnHitCallBack; //特效命中回调，伤害处理

        /// <summary>
        /// 创建特效
        /// </summary>
        /// <param name="trigger">触发者</param>
        /// <param name="target">目标</param>
        /// <param name="onHitCallBack">命中回调</param>
        public void Create(SoliderBase trigger, SoliderBase target, Action<SoliderBase, List<SoliderBase>> onHitCallBack = null)
        {
            // target is read here for its camp, so it must not be null even for effect types that
            // never use it; the camp decides the facing of non-rotating Bullet1 effects.
            Trigger = trigger;
            Target = target;
            CampType = target.View.CampType;
            OnHitCallBack = onHitCallBack;

            PlaySpine();

            // Types with no case here, such as Bomb, only get the animation; Bomb is placed by the
            // Vector3 overload.
            switch (EffectType)
            {
                case EffectType.Bullet1:
                    Create_Bullet1();
                    break;
                case EffectType.Bullet2:
                    Create_Bullet2();
                    break;
                case EffectType.Buff:
                    Create_Buff();
                    break;
                case EffectType.Skill:
                    Create_Skill();
                    break;
            }

            // The object returns to PoolMgr on recycle, so TimeCounter and isComplete from an
            // earlier run are cleared here after setup.
            TimeCounter = 0;
            isComplete = false;
        }

        /// <summary>
        /// 创建特效
        /// </summary>
        /// <param name="point">触发点</param>
        public void Create(Vector3 point)
        {
            // This overload sets no trigger, target or callback and leaves isComplete as it was;
            // only Bomb effects are moved, under the configured parent at the given world
            // position.
            PlaySpine();
            TimeCounter = 0;
            if (EffectType == EffectType.Bomb)
            {
                var effectParent = GetEffectParent();
                transform.SetParent(effectParent);
                transform.position = point;
            }
        }

        #region Partial

        /// <summary>
        /// 获取特效的父节点
        /// </summary>
        private Transform GetEffectParent(Transform soliderCont = null)
        {
            // Ground and Up use the shared containers on Fight.EffectTool.Ins; Solider returns the
            // caller's container, which bullets never pass, and any other type gives null, so
            // SetParent puts the effect at the scene root.
            switch (ParentType)
            {
                case ParentType.Ground:
                    return Fight.EffectTool.Ins.GroundEffectCont;
                case ParentType.Up:
                    return Fight.EffectTool.Ins.UpEffectCont;
                case ParentType.Solider:
                    return soliderCont;
                default:
                    return null;
            }
        }

        #endregion

        #region 子弹1

        /// <summary>
        /// 创建子弹特效
        /// </summary>
        private void Create_Bullet1()
        {
            var effectParent = GetEffectParent();
            transform.SetParent(effectParent);

            GetFireAndEndPoint();

            //设置旋转
            var quaternion = Quaternion.identity;
            // IsRotation turns the whole effect along the fire-to-end line. Vector2.Angle is
            // unsigned (0 to 180), so the side is chosen by comparing heights: fire (0,1) to end
            // (1,0) gives 135 against right, so z is 135; fire (0,0) to end (1,1) gives 45 against
            // left, plus 180, so z is 225.
            if (IsRotation)
            {
                var angle = FirePoint.y > EndPoint.y
                    ? Vector2.Angle(FirePoint - EndPoint, Vector2.right)
                    : Vector2.Angle(FirePoint - EndPoint, Vector2.left);

                quaternion = Quaternion.Euler(new Vector3(0, 0, FirePoint.y > EndPoint.y ? angle : angle + 180f));
            }
            else
            {
                // Without rotation only the skeleton is mirrored: the Red camp turns it 180
                // degrees about y, other camps keep the default facing, and the root stays at
                // identity rotation.
                if (CampType == ECampType.Red)
                {
                    Skeleton.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                }
                else
                {
                    Skeleton.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
            }

            gameObject.transform.localRotation = quaternion;
            transform.position = FirePoint;
        }

        /// <summary>
        /// 子弹1的位置移动
        /// </summary>
        private void OnFixedUpdate_Bullet1()
        {
            // Hit checks run only for a moving bullet. A dead or inactive target recycles it with
            // Vector3.zero, which OnEffectBomb treats as no point, so there is no follow-up effect
            // and no hit callback.
            if (BulletSpeed > 0)
            {
                if (Target.SoliderState == ESoliderState.Death || !Target.View.gameObject.activeSelf)
                {
                    OnBullet1Recycle(Vector3.zero);
                    return;
                }
                
                // Arrival is judged on x alone: within 0.3 units the bullet recycles, bursts at
                // its own x and y just in front of the target's z, and reports the target as the
                // only hit.
                if (Math.Abs(transform.position.x - Target.View.transform.position.x) <= 0.3f)
                {
                    var p = new Vector3(transform.position.x, transform.position.y,
                        Target.View.transform.position.z - 0.001f);
                    OnBullet1Recycle(p);

                    var beHits = new List<SoliderBase>();
                    beHits.Add(Target);
                    OnHit(beHits);
                    return;
                }
            }

            // The end point is refreshed every step so the bullet follows a moving target: the
            // target root on Ground, its body point otherwise.
            if (ParentType == ParentType.Ground)
            {
                EndPoint = new Vector3(Target.View.transform.position.x, Target.View.transform.position.y,
                    Target.View.transform.position.z);
            }
            else
            {
                EndPoint = Target.View.BodyPoint.transform.position;
            }

            // The direction is not normalized, so each step covers BulletSpeed times
            // fixedDeltaTime of the remaining gap: speed 5 with a 0.02 s step closes 10% of the
            // gap per step, slowing as it nears. z is not moved here.
            var dir = (EndPoint - transform.position);
            bullet1Dir = new Vector2(dir.x, dir.y);
            transform.position += new Vector3(bullet1Dir.x, bullet1Dir.y, 0) * BulletSpeed * Time.fixedDeltaTime;
            // Within 0.7 units on x the bullet's z is set 0.001 nearer than the end point's z,
            // before the 0.3 hit range is reached.
            if (Math.Abs(transform.position.x - EndPoint.x) <= 0.7f)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y,
                    EndPoint.z - 0.001f);
            }
        }

        #endregion

        #region 子弹2

        /// <summary>
        /// 创建子弹特效
        /// </summary>
        private void Create_Bullet2()
        {
            var effectParent = GetEffectParent();
            transform.SetParent(effectParent);

            //设置方向
            var firePoint = Trigger.View.FirePoint;
            var endPoint = Target.View.BodyPoint;
            FirePoint = new Vector3(firePoint.position.x, firePoint.position.y, firePoint.position.z - 0.001f);
            EndPoint = new Vector3(endPoint.position.x, endPoint.position.y, endPoint.position.z - 0.001f);
            transform.position = FirePoint;

            // Bullet2 stays at the fire point; the skeleton's parent is rotated with the same
            // angle rule as Bullet1, and that parent's first child is stretched to half the
            // fire-to-end distance, at least 0.5: points 3 units apart give x scale 1.5 and local
            // x of 1.5 / Bullet2MaskMaxSizeX * Bullet2MaskMaxPotX.
            var p = Skeleton.transform.parent;
            var child = p.GetChild(0);
            var angle = FirePoint.y > EndPoint.y
                ? Vector2.Angle(FirePoint - EndPoint, Vector2.right)
                : Vector2.Angle(FirePoint - EndPoint, Vector2.left);
            p.rotation = Quaternion.Euler(new Vector3(0, 0, FirePoint.y > EndPoint.y ? angle : angle + 180f));
            var distance = Vector2.Distance(FirePoint, EndPoint) / 2;
            distance = Mathf.Max(0.5f, distance);
            //mask
            child.transform.localScale = new Vector3(distance, child.transform.localScale.y, 1);
            child.transform.localPosition = new Vector3((distance / Bullet2MaskMaxSizeX) * Bullet2MaskMaxPotX, 0, 0);
            //燃烧时间
            Bullet2TimeCounter = 0f;
        }

        /// <summary>
        /// 抛物线计时爆破
        /// </summary>
        private void OnFixedUpdate_Bullet2()
        {
            // isComplete makes the burst and hit happen once per Create; afterwards the effect
            // stays until its recycle rule removes it.
            if (isComplete) return;
            Bullet2TimeCounter += Time.fixedDeltaTime;
            if (Bullet2TimeCounter >= Bullet2TBombDelay)
            {
                OnBullet2Bomb(EndPoint);

                var beHits = new List<SoliderBase>();
                beHits.Add(Target);
                OnHit(beHits);
                isComplete = true;
            }
        }

        #endregion

        #region Buff

        /// <summary>
        /// 创建Buff特效
        /// </summary>
        private void Create_Buff()
        {
            // With ParentType Solider the buff sits at the origin of the target's effect
            // container, 0.001 nearer on z; other parent types apply the same local position
            // inside the shared container instead.
            var effectParent = GetEffectParent(Target.View.EffectCont);
            transform.SetParent(effectParent);
            transform.localPosition = new Vector3(0f, 0f, -0.001f);
        }

        #endregion

        #region 技能

        /// <summary>
        /// 创建技能特效
        /// </summary>
        private void Create_Skill()
        {
            var effectParent = GetEffectParent(Target.View.EffectCont);
            transform.SetParent(effectParent);

            // Solider parents put the effect at the container origin; other types first take the
            // target's world position, then set local z to -0.001 times the parent's child count,
            // which already includes this effect: with two earlier children z is -0.003, so later
            // effects get a more negative z.
            if (ParentType == ParentType.Solider)
            {
                transform.localPosition = new Vector3(0f, 0f, -0.001f);
            }
            else if (ParentType == ParentType.Ground)
            {
                transform.position = Target.View.transform.position;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,
                    -0.001f * effectParent.childCount);
            }
            else
            {
                transform.position = Target.View.transform.position;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y,
                    -0.001f * (effectParent.childCount));
            }

            HitIntervals.Clear();
            // HitInterval is a comma list such as "0.5,0.2,0.3": 0.5 goes to TotalInterval and
            // 0.2, 0.3 stay in HitIntervals. Single.Parse throws on any entry that is not a
            // number, so IsHit effects need a valid list.
            if (IsHit)
            {
                var intervals = HitInterval.Split(',');
                for (int i = 0; i < intervals.Length; i++)
                {
                    HitIntervals.Add(Single.Parse(intervals[i]));
                }

                TotalInterval = HitIntervals[0];
                HitIntervals.RemoveAt(0);
            }
        }

        private void OnFixedUpdate_Skill()
        {
        }

        #endregion

        #region 播放动作

        private void PlaySpine()
        {
            // AniName holds one name, or two comma-separated names for LastLoop: "start,idle"
            // plays start once, then loops idle. A second name is ignored for None and Loop, and
            // nothing plays while the skeleton has no AnimationState.
            var aniArr = AniName.Split(',');
            if (Skeleton.AnimationState != null)
            {
                switch (LoopType)
                {
                    case LoopType.None:
                    {
                        Skeleton.AnimationState.SetAnimation(0, aniArr[0], false);
                        break;
                    }
                    case LoopType.Loop:
                    {
                        Skeleton.AnimationState.SetAnimation(0, aniArr[0], true);
                        break;
                    }
                    case LoopType.LastLoop:
                    {
                        Skeleton.AnimationState.SetAnimation(0, aniArr[0], false);
                        if (aniArr.Length > 1)
                        {
                            Skeleton.AnimationState.AddAnimation(0, aniArr[1], true, 0);
                        }

                        break;
                    }
                }

                // Removing before adding keeps a single subscription when Create runs again on a
                // reused object.
                Skeleton.AnimationState.Complete -= OnBulletComplete;
                Skeleton.AnimationState.Complete += OnBulletComplete;
            }
        }

        private void OnBulletComplete(Spine.TrackEntry trackEntry)
        {
            // Spine raises Complete at the end of every loop pass too, so a looping effect with
            // RecycleType.Complete is recycled after its first pass.
            if (RecycleType == RecycleType.Complete)
            {
                OnEffectRecycle();
            }
        }

        #endregion

        #region Tool

        private void GetFireAndEndPoint()
        {
            //发射者的点
            FirePoint = Trigger.View.FirePoint.position;
            FirePoint = new Vector3(FirePoint.x, FirePoint.y, FirePoint.z - 0.001f);

            //目标的点
            EndPoint = Target.View.BodyPoint.position;
            // On Ground the end point keeps the body point's x and z but takes the target root's
            // y; both points then move 0.001 nearer on z.
            if (ParentType == ParentType.Ground)
            {
                EndPoint = new Vector3(EndPoint.x, Target.View.transform.position.y, EndPoint.z);
            }

            EndPoint = new Vector3(EndPoint.x, EndPoint.y, EndPoint.z - 0.001f);
        }

        private void FixedUpdate()
        {
            switch (EffectType)
            {
                case EffectType.Bullet1:
                    OnFixedUpdate_Bullet1();
                    break;
                case EffectType.Bullet2:
                    OnFixedUpdate_Bullet2();
                    break;
                case EffectType.Bomb:
                case EffectType.Skill:
                    break;
                case EffectType.Buff:
                    break;
            }

            // Time recycling applies to every effect type, counting from the reset in Create; the
            // activeSelf check skips the put once the object is inactive.
            if (RecycleType == RecycleType.Time)
            {
                TimeCounter += Time.fixedDeltaTime;
                if (TimeCounter >= RecycleDelay)
                {
                    if (gameObject.activeSelf)
                    {
                        OnEffectRecycle();
                    }
                }
            }
        }
        #endregion

        #region hit

        private void OnHit(List<SoliderBase> beHits)
        {
            // Passes the shooter and the hit list to the callback given to Create; without one the
            // hit is dropped.
            OnHitCallBack?.Invoke(Trigger, beHits);
        }

        private void OnBullet1Recycle(Vector3 point)
        {
            // Recycles first, then asks for the follow-up effect at the given point.
            OnEffectRecycle();
            OnEffectBomb(point);
        }

        private void OnBullet2Bomb(Vector3 point)
        {
            OnEffectBomb(point);
        }

        private void OnEffectRecycle()
        {
            PoolMgr.PutObj(gameObject);
        }

        private void OnEffectBomb(Vector3 point)
        {
            // Vector3.zero means no point, so an impact exactly at the world origin spawns nothing
            // too; an empty NextEffect also spawns nothing.
            if (point != Vector3.zero && !string.IsNullOrEmpty(NextEffect))
            {
                Fight.EffectTool.Ins.Bomb(point, NextEffect);
            }
        }

        #endregion
        

        #region UIEffect

        /// <summary>
        /// 用于播放界面上的一次性 spine 动画
        /// </summary>
        /// <param name="effectName">动画 gameObject 名（代码负责创建）</param>
        /// <param name="aniName">spine 动画名</param>
        /// <param name="parent">spine 动画挂载的父物体</param>
        /// <param name="isRecycle">spine 动画播放完是否自动回收 （SpineTimerKey 被清空时主动回收）</param>
        /// <param name="isLoop">spine 动画是否循环播放</param>
        /// <param name="completeCallBack">spine 动画播放完回调</param>
        public static GameObject CreateEffectOnce(SoliderView solider, string effectName, string aniName,
            Transform parent, bool isRecycle, bool isLoop, Action completeCallBack)
        {
            var effect = PoolMgr.GetObj(effectName);

            // The completion timer starts before parenting and placement; when it fires the object
            // goes back to PoolMgr only if isRecycle is set and it is still active, and
            // completeCallBack runs either way.
            PlaySpineEffect(effect, aniName, isLoop, () =>
            {
                if (effect != null &&
                    isRecycle &&
                    effect.activeSelf)
                {
                    PoolMgr.PutObj(effect);
                    effect = null;
                }

                completeCallBack?.Invoke();
            });

            // With no parent the effect goes under the soldier's effect container; either way it
            // is placed at the soldier's body point with unit scale.
            if (parent == null)
            {
                effect.transform.SetParent(solider.EffectCont);
            }
            else
            {
                effect.transform.SetParent(parent);
            }

            effect.transform.position = solider.BodyPoint.position;
            effect.transform.localScale = Vector3.one;

            return effect;
        }
        
        /// <summary>
        /// 用于播放界面上的一次性 spine 动画
        /// </summary>
        /// <param name="effect">动画 gameObject</param>
        /// <param name="aniName">spine 动画名</param>
        /// <param name="parent">spine 动画挂载的父物体</param>
        /// <param name="isRecycle">spine 动画播放完是否自动回收 （SpineTimerKey 被清空时主动回收）</param>
        /// <param name="isLoop">spine 动画是否循环播放</param>
        /// <param name="completeCallBack">spine 动画播放完回调</param>
        public static GameObject CreateEffectOnce(SoliderView solider, GameObject effect, string aniName,
            Transform parent, bool isRecycle, bool isLoop, Action completeCallBack)
        {
            // Unlike the name overload, the object is put back without an activeSelf check, so an
            // already inactive object is still handed to PoolMgr.
            PlaySpineEffect(effect, aniName, isLoop, () =>
            {
                if (effect != null &&
                    isRecycle)
                {
                    PoolMgr.PutObj(effect);
                    effect = null;
                }

                completeCallBack?.Invoke();
            });

            if (parent == null)
            {
                effect.transform.SetParent(solider.EffectCont);
            }
            else
            {
                effect.transform.SetParent(parent);
            }

            effect.transform.position = solider.BodyPoint.position;
            effect.transform.localScale = Vector3.one;

            return effect;
        }

        private static void PlaySpineEffect(GameObject gameObject, string aniName, bool loop, Action completeCallback)
        {
            // The object needs a SkeletonAnimation in its children, inactive ones included.
            // Clearing track 0 and updating with zero time drops any current animation before the
            // new one is set.
            var spine = gameObject.GetComponentInChildren<SkeletonAnimation>(true);
            spine.AnimationState.ClearTrack(0);
            spine.AnimationState.Update(0);
            spine.AnimationState.SetAnimation(0, aniName, loop);

            // Duration is looked up by name in the skeleton data, so aniName must exist there; it
            // is in seconds and becomes milliseconds for the timer, 1.25 s giving 1250. Completion
            // is timed this way, so a looping animation still reports after one pass.
            var skeletonStateData = spine.skeletonDataAsset.GetAnimationStateData();
            var skeletonData = skeletonStateData.SkeletonData;
            var animation = skeletonData.FindAnimation(aniName);

            float duration = animation.Duration;
            int timer = -1;
            // The closure reads timer when it fires, after the key was assigned, and removes it
            // from SpineTimerKey before calling back.
            timer = TimerMgr.DoOnce((int)(duration * 1000), delegate
            {
                SpineTimerKey.Remove(timer);
                completeCallback?.Invoke();
            });

            SpineTimerKey.Add(timer);
        }

        /// <summary>
        /// Keys of pending PlaySpineEffect timers, shared by all instances; a key leaves when its
        /// timer fires or when ClearSpinKey runs.
        /// </summary>
        private static List<int> SpineTimerKey = new();

        public static void ClearSpinKey()
        {
            // Hands every pending key to TimerMgr.ClearTimer together, then empties the list.
            for (int i = 0; i < SpineTimerKey.Count; i++)
            {
                TimerMgr.ClearTimer(SpineTimerKey[i]);
            }

            SpineTimerKey.Clear();
        }

        private static Action OnPlaySpineEffectCallBack;

        private static void OnPlaySpineEffectComplete(Spine.TrackEntry trackEntry)
        {
            OnPlaySpineEffectCallBack?.Invoke();
        }
        #endregion
        #region Ex

        /// <summary>
        /// Last step's unnormalized vector from the bullet to the end point.
        /// </summary>
        private Vector2 bullet1Dir;
        /// <summary>
        /// Seconds since Create_Bullet2, compared with Bullet2TBombDelay.
        /// </summary>
        private float Bullet2TimeCounter;
        private float TotalInterval;

        /// <summary>
        /// Set once Bullet2 has burst; only the target overload of Create resets it.
        /// </summary>
        private bool isComplete = false;

        #endregion

        /// <summary>
        /// Seconds since the last Create, compared with RecycleDelay when RecycleType is Time.
        /// </summary>
        private float TimeCounter; //计时器
    }
}
