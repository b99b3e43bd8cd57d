/*
 * Drives the on-screen side of one fighting unit: Spine skeleton clips, the BloodUI bar,
 * LittelHead marker and talk bubble that follow it each frame, pooled hit, buff and death effects,
 * and attack and skill sounds. Init must run first, because it stores the Model that most later
 * calls read. It also sets up pathfinding and the UI markers and starts idle. Attack and Skill
 * store three callbacks and fire the start one at once. They then subscribe handlers to the
 * skeleton's shared Event and Complete events, which run the trigger and complete callbacks and
 * then clear them. InCtrl drops every pending callback, and BeKilled releases effects, sounds and
 * UI before pooling the object, either at once or after the death clip.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using System;
using Spine;
using UnityEngine.EventSystems;
using Game;
using Game.UI;
using Game.Util;
using Spine.Unity;
using AnimationState = Spine.AnimationState;
using Event = Spine.Event;

namespace Fight
{
    public class SoliderView : MonoBehaviour
    {
        /// <summary>
        /// Uniform local scale that ShowBossView gives the skeleton and BZSkeleton; it replaces the
        /// scale rather than multiplying it.
        /// </summary>
        public float BossScale = 1;
        public Transform FirePoint;
        public Transform TopPoint;
        public Transform BodyPoint;
        /// <summary>
        /// Parent whose children ClearEffect returns to the pool.
        /// </summary>
        public Transform EffectCont;
        public Transform DownEffectCont;
        public Transform UpEffectCont;

        /// <summary>
        /// Target of every animation call in this class; Crazy swaps it for BZSkeleton.
        /// </summary>
        public SkeletonAnimation Skeleton;
        protected SoliderModel Model;

        [HideInInspector]
        public UIFight_Blood BloodUI;
        public FightManager FightMgr;

        [HideInInspector]
        public SideScrollerPathfinding Pathfinding;
        public ECampType CampType;
        private UIFight_LittelHead LittelHead;
        private UISoliderTalk SoliderTalk;

        private UIFightPanel FightPanel;

        /// <summary>
        /// Left end of the x range mapped onto LittelHead progress in Update; with the 13.6 width,
        /// the range runs from -6.8 to 6.8.
        /// </summary>
        private float LPosX = -6.8f;

        private Vector3 scale;
        [HideInInspector]
        public bool IsBoss;

        public SkeletonAnimation BZSkeleton;
        public float WalkSpeed;
        public string AttackAniName = "role_attack";
        public string SkillAniName = "role_casting";

        /// <summary>
        /// The start callback runs inside Attack, the trigger callback on the first event of the
        /// attack clip and the complete callback on the next Complete; each is nulled after it
        /// runs.
        /// </summary>
        protected Action OnAttackStartCallBack;
        protected Action OnAttackTriggerCallBack;
        protected Action OnAttackCompleteCallBack;

        /// <summary>
        /// When false, Skill shows no talk bubble.
        /// </summary>
        [HideInInspector]
        public bool CreateTalk = true;
        protected Skill CurrentSkill;
        protected Action OnSkillStartCallBack;
        protected Action OnSkillTriggerCallBack;
        protected Action OnSkillCompleteCallBack;

        /// <summary>
        /// Buff objects keyed by id; BeKilled pools every value and clears the dictionary.
        /// </summary>
        public Dictionary<int, GameObject> BuffDic = new Dictionary<int, GameObject>();

        /// <summary>
        /// Holds at most one effect per buff id; OnBuffFireEffect pools the old one when a new
        /// effect arrives for the same id.
        /// </summary>
        public Dictionary<int, GameObject> BuffEffectDic = new Dictionary<int, GameObject>();

        private MeshRenderer meshRenderer;

        private GameObject CurrentBuffEffect;

        /// <summary>
        /// Distance in the XY plane only, so z depth offsets don't count; for example (0,0,5) to
        /// (3,4,-2) gives 5.
        /// </summary>
        public virtual float GetDistance(Transform s)
        {
            Vector2 Pos1 = new Vector2(s.position.x, s.position.y);
            Vector2 Pos2 = new Vector2(transform.position.x, transform.position.y);
            return Vector2.Distance(Pos1, Pos2);
        }

        public virtual void Init(SoliderModel model, ECampType campType, bool showLittle = true)
        {
            Model = model;
            CampType = campType;
            Pathfinding = GetComponent<SideScrollerPathfinding>();
            if (Pathfinding != null)
            {
                // Blue units start facing right and every other camp faces left.
                Pathfinding.initialDirection = campType == ECampType.Blue ? Vector3.right : Vector3.left;
                Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingStop);
                Pathfinding.speed = Model.MoveSpeed;
                Pathfinding.Init();
            }

            // Cached once here; RefreshBlood, BeHit and Skill create UI only through this cached
            // panel, so a unit initialised while no panel exists never gets a blood bar or talk
            // bubble.
            FightPanel = Trunk.PanelMgr.Get<UIFightPanel>();
            if (showLittle && FightPanel != null)
            {
                LittelHead = FightPanel.CreateLittleHead(model.SoliderId, campType);
                if (LittelHead != null)
                {
                    LittelHead.gameObject.SetActive(true);
                }
            }

            FightMgr = Trunk.FightMgr;
            DownEffectCont = FightMgr.DownEffectCont;
            UpEffectCont = FightMgr.UpEffectCont;

            // Must stay after Model is assigned, because Idle reaches StopAttackSound and
            // StopSkillSound, which read Model.SoliderData.
            Idle();
        
            // Used as the walk clip's time scale, so a MoveSpeed of 2 plays the walk cycle at
            // double rate.
            WalkSpeed = model.MoveSpeed;

        }

        /// <summary>
        /// Sets an absolute scale, so repeated calls don't compound. It also copies that scale to
        /// BZSkeleton so the swap in Crazy keeps the same size.
        /// </summary>
        public virtual void ShowBossView()
        {
            Skeleton.transform.localScale = Vector3.one * BossScale;
            if (BZSkeleton != null)
            {
                BZSkeleton.transform.localScale = Skeleton.transform.localScale;
            }
        }

        /// <summary>
        /// Creates the bar lazily on the first call that finds a panel, then moves it to the screen
        /// point of TopPoint.
        /// </summary>
        public virtual void RefreshBlood()
        {
            // Checks the live panel rather than the cached FightPanel and does nothing once the
            // panel is gone.
            if (Trunk.PanelMgr.Get<UIFightPanel>() == null)
            {
                return;
            }
            if (BloodUI == null && FightPanel != null)
            {
                BloodUI = FightPanel.CreateBloodUI(CampType, IsBoss);
                if (BloodUI != null)
                {
                    BloodUI.gameObject.SetActive(true);
                }
            }

            if (BloodUI != null)
            {
                BloodUI.RefreshPostion(Camera.main.WorldToScreenPoint(TopPoint.position));
            }
        }

        /// <summary>
        /// Runs every frame to keep the screen-space UI pinned to the unit.
        /// </summary>
        private void Update()
        {
            if (BloodUI != null)
            {
                BloodUI.RefreshPostion(Camera.main.WorldToScreenPoint(TopPoint.position));
            }

            if (LittelHead != null)
            {
                // Maps world x onto the marker's progress: -6.8 gives 0, 0 gives 0.5 and 6.8 gives
                // 1. Nothing clamps the value, so positions outside that range go below 0 or above
                // 1.
                LittelHead.RefreshPro((transform.position.x - LPosX) / 13.6f);
            }

            if (SoliderTalk != null && TopPoint != null)
            {
                SoliderTalk.RefreshPostion(Camera.main.WorldToScreenPoint(TopPoint.position));
                // The bubble is shown only after its first position update, so it doesn't appear
                // for a frame at its creation spot.
                if (!SoliderTalk.gameObject.activeSelf)
                {
                    SoliderTalk.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Jumps the current track-0 clip to a fraction of its length, with startPoint from 0 to 1,
        /// so units started together sit at different poses.
        /// </summary>
        private void SetAnimationStartPoint(SkeletonAnimation skeletonAnimation, float startPoint)
        {
            // Needs an entry on track 0; Walk and Idle each set one just before calling this.
            var currentAnimation = skeletonAnimation.state.GetCurrent(0).Animation;
            var animationDuration = currentAnimation.Duration;
            var animationScaledStartPoint = animationDuration * startPoint;

            // Restarts the clip as looping so the offset below counts from its beginning.
            skeletonAnimation.state.SetAnimation(0, currentAnimation, true);
            // For example, a clip lasting 1.2 with a startPoint of 0.25 is advanced by 0.3.
            skeletonAnimation.Update(animationScaledStartPoint);
            // Poses the skeleton now rather than on the next frame.
            skeletonAnimation.state.Apply(skeletonAnimation.skeleton);
        }

        /// <summary>
        /// Permanent swap: later animation calls drive BZSkeleton. Handlers already subscribed on
        /// the old skeleton's AnimationState stay there, and the next Attack or Skill subscribes on
        /// the new one. No clip is set on BZSkeleton here.
        /// </summary>
        public virtual void Crazy()
        {
            if (BZSkeleton != null)
            {
                Skeleton.gameObject.SetActive(false);
                Skeleton = BZSkeleton;
                Skeleton.gameObject.SetActive(true);
            }
        }

        public virtual void Walk()
        {
            if (Skeleton != null)
            {
                Skeleton.AnimationState.SetAnimation(0, "role_walk", true);
                Skeleton.timeScale = WalkSpeed;
                // Any point in the walk cycle; Idle limits its start to the first half.
                SetAnimationStartPoint(Skeleton, UnityEngine.Random.Range(0f, 1f));
            }

            StopAttackSound();
        }

        public virtual float IdleSpeed()
        {
            return 1f;
        }

        /// <summary>
        /// Loops idle at the speed given by IdleSpeed and silences both attack and skill sounds.
        /// </summary>
        public virtual void Idle()
        {
            if (Skeleton != null)
            {
                Skeleton.AnimationState.SetAnimation(0, "role_idle", true);
                Skeleton.timeScale = IdleSpeed();
                SetAnimationStartPoint(Skeleton, UnityEngine.Random.Range(0f, 0.5f));
            }
         
            StopAttackSound();
            StopSkillSound();
        }

        /// <summary>
        /// Switches to idle but keeps the current timeScale and adds no random offset. It nulls all
        /// six callbacks, so an interrupted attack or skill never reports a trigger or completion;
        /// the handlers stay subscribed but invoke nothing.
        /// </summary>
        public virtual void InCtrl()
        {
            if (Skeleton != null)
            {
                Skeleton.AnimationState.SetAnimation(0, "role_idle", true);
            }
        
            OnAttackStartCallBack = null;
            OnAttackTriggerCallBack = null;
            OnAttackCompleteCallBack = null;

            OnSkillStartCallBack = null;
            OnSkillTriggerCallBack = null;
            OnSkillCompleteCallBack = null;
        
        
            StopAttackSound();
            StopSkillSound();
        }
    
        /// <summary>
        /// Resets AnimationState.TimeScale, which is separate from the Skeleton.timeScale that
        /// Walk, Idle and Attack set; Spine applies both to playback.
        /// </summary>
        public virtual void OutCtrl()
        {
            if (Skeleton != null)
            {
                Skeleton.AnimationState.TimeScale = 1;
            }
        }

        public virtual float AttackSpeed()
        {
            return 1f;
        }
    
        public virtual void Attack(Action onAttackStartCallBack, Action onAttackTriggerCallBack, Action onAttackCompleteCallBack)
        {
            OnAttackStartCallBack = onAttackStartCallBack;
            OnAttackCompleteCallBack = onAttackCompleteCallBack;
            OnAttackTriggerCallBack = onAttackTriggerCallBack;

            // The start callback runs before the attack clip is even set, whereas Skill fires its
            // start callback after setting its clip.
            OnAttackStart();
            if (Skeleton != null)
            {
                Skeleton.AnimationState.SetAnimation(0, AttackAniName, false);
            }

            if (Skeleton != null)
            {
                Skeleton.timeScale = AttackSpeed();
            }


            if (Skeleton != null)
            {
                // Queued behind the non-looping attack clip so the unit falls back to idle when
                // the clip ends.
                Skeleton.AnimationState.AddAnimation(0, "role_idle", true ,0);
            }

            if (Skeleton != null)
            {
                // Removing before adding keeps exactly one subscription, however many times Attack
                // runs; the same pattern guards Complete below and the skill handlers.
                Skeleton.AnimationState.Event -= OnAttackTrigger;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Event += OnAttackTrigger;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Complete -= OnAttackComplete;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Complete += OnAttackComplete;
            }

            PlayAttackSound();
        }

        public virtual void OnAttackStart()
        {
            OnAttackStartCallBack?.Invoke();
            OnAttackStartCallBack = null;
        }

        /// <summary>
        /// Runs on every Complete of this AnimationState, not only the attack clip's. After the
        /// first run the callback is null, so later Completes, such as each loop of the queued
        /// idle, only stop the attack sounds.
        /// </summary>
        public virtual void OnAttackComplete(TrackEntry trackEntry)
        {
            OnAttackCompleteCallBack?.Invoke();
            OnAttackCompleteCallBack = null;
            StopAttackSound();
        }

        /// <summary>
        /// Skill events arrive on the same Event, so only events raised while the attack clip is
        /// current on track 0 count. Clearing the callback makes a clip with several events trigger
        /// it once.
        /// </summary>
        public virtual void OnAttackTrigger(TrackEntry trackEntry, Event e)
        {
            if (Skeleton.AnimationState.GetCurrent(0).Animation.Name.CompareTo(AttackAniName) == 0)
            {
                OnAttackTriggerCallBack?.Invoke();
                OnAttackTriggerCallBack = null;
            }
        }

        /// <summary>
        /// An override returning false stops Skill from queuing idle after the skill clip.
        /// </summary>
        protected virtual bool NeedSkillIdle()
        {
            return true;
        }

        public virtual void Skill(Action onSkillStartCallBack, Action onSkillTriggerCallBack,
            Action onSkillCompleteCallBack)
        {
            // Raised with the unit's SoliderId before any callback or animation state changes.
            Trunk.EventMgr.EventTrigger(ClientEventCode.OnSoliderSkill, Model.SoliderId);
            OnSkillStartCallBack = onSkillStartCallBack;
            OnSkillCompleteCallBack = onSkillCompleteCallBack;
            OnSkillTriggerCallBack = onSkillTriggerCallBack;
        
            if (Skeleton != null)
            {
                Skeleton.AnimationState.SetAnimation(0, SkillAniName, false);
            }

            if (Skeleton != null && NeedSkillIdle())
            {
                Skeleton.AnimationState.AddAnimation(0, "role_idle", true, 0);
            }

            SkillStart();

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Event -= SkillTrigger;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Event += SkillTrigger;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Complete -= SkillComplete;
            }

            if (Skeleton != null)
            {
                Skeleton.AnimationState.Complete += SkillComplete;
            }

            // Shows a talk bubble from the unit's soliderv data for a limited time, provided a
            // panel was cached and CreateTalk is true.
            if (FightPanel != null && CreateTalk)
            {
                if (SoliderTalk != null)
                {
                    // A bubble still showing from an earlier skill is pooled before the new one
                    // replaces it.
                    Trunk.PoolMgr.PutObj(SoliderTalk.gameObject);
                }
                var talk = SoliderTalk = FightPanel.CreateTalk(Model.SoliderData.soliderv, CampType);
                // The captured talk lets a timer remove only its own bubble. If skill A's bubble
                // is replaced by skill B's before A's timer fires, SoliderTalk no longer equals
                // A's bubble and B's stays.
                Trunk.TimerMgr.DoOnce(2000, () =>
                {
                    if (SoliderTalk != null && SoliderTalk == talk)
                    {
                        Trunk.PoolMgr.PutObj(SoliderTalk.gameObject);
                        SoliderTalk = null;
                    }
                });
            }

            PlaySkillSound();
        }

        protected void SkillStart()
        {
            OnSkillStart();
        }

        protected virtual void OnSkillStart()
        {
            OnSkillStartCallBack?.Invoke();
            OnSkillStartCallBack = null;
        }

        /// <summary>
        /// Ignores Complete events unless the skill clip is current on track 0; the callback is
        /// cleared only when it actually runs.
        /// </summary>
        protected void SkillComplete(TrackEntry trackEntry)
        {
            if (Skeleton.AnimationState.GetCurrent(0).Animation.Name.CompareTo(SkillAniName) == 0)
            {
                OnSkillComplete();
            }
        }

        protected virtual void OnSkillComplete()
        {
            OnSkillCompleteCallBack?.Invoke();
            OnSkillCompleteCallBack = null;
        }

        /// <summary>
        /// Applies the same current-clip filter as OnAttackTrigger, but for SkillAniName.
        /// </summary>
        protected void SkillTrigger(TrackEntry trackEntry, Event e)
        {
            if (Skeleton.AnimationState.GetCurrent(0).Animation.Name.CompareTo(SkillAniName) == 0)
            {
                OnSkillTrigger();
            }
        }

        protected virtual void OnSkillTrigger()
        {
            OnSkillTriggerCallBack?.Invoke();
            OnSkillTriggerCallBack = null;
        }

        /// <summary>
        /// Records the skill in CurrentSkill, then runs the callback-based Skill.
        /// </summary>
        public virtual void Skill(Skill skill, List<SoliderBase> targets,  Action onStartCallBack = null,
            Action onTriggerCallBack = null, Action onCompleteCallBack = null)
        {
            CurrentSkill = skill;
            this.Skill(onStartCallBack, onTriggerCallBack, onCompleteCallBack);
        }

        protected virtual void OnSkillEffect(Skill skill)
        {
        }

        public void OnBuffFireEffect(int buffId, GameObject effect)
        {
            if (BuffEffectDic.ContainsKey(buffId))
            {
                Trunk.PoolMgr.PutObj(BuffEffectDic[buffId]);
            }
            BuffEffectDic[buffId] = effect;
        }

        /// <summary>
        /// Does nothing when the id has no effect.
        /// </summary>
        public void OnBuffCompleteEffect(int buffId)
        {
            if (BuffEffectDic.ContainsKey(buffId))
            {
                Trunk.PoolMgr.PutObj(BuffEffectDic[buffId]);
                BuffEffectDic.Remove(buffId);
            }
            
        }
    

        /// <summary>
        /// An empty name here or in OnAttackEffectAni stops BeHitEffect from showing anything when
        /// this unit hits.
        /// </summary>
        public virtual string OnAttackEffectName()
        {
            return "";
        }

        public virtual string OnAttackEffectAni()
        {
            return "";
        }
    
        /// <summary>
        /// Plays the attacker's hit effect on this unit. The effect is pooled when either the
        /// attacker or this unit is killed, whichever comes first; each hit adds one more handler
        /// to both lists.
        /// </summary>
        public virtual void BeHitEffect(SoliderBase solider)
        {
            if (solider == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(solider.View.OnAttackEffectName()) && !string.IsNullOrEmpty(solider.View.OnAttackEffectAni()))
            {
                var efect = TriggerEffect(solider.View.OnAttackEffectName(), solider.View.OnAttackEffectAni(), FightManager.Instance.UpEffectCont, true, false);
                // Each new effect sits 0.001 further along z per existing child, so effects stack
                // at distinct depths; a container at z 0 with 4 children puts the effect at z
                // -0.004.
                efect.transform.position = new Vector3(transform.position.x, BodyPoint.position.y, FightManager.Instance.UpEffectCont.position.z
                                                                   - 0.001f * FightManager.Instance.UpEffectCont.childCount);
                solider.BeKilledCallBack += e =>
                {
                    if (efect != null)
                    {
                        Trunk.PoolMgr.PutObj(efect);
                    }
                };
                BeKilledCallBack += () =>
                {
                    if (efect != null)
                    {
                        Trunk.PoolMgr.PutObj(efect);
                    }
                };
            }
        }
        /// <summary>
        /// Creates the bar if needed, shows the model's current and maximum blood, floats the
        /// damage and plays the attacker's hit effect.
        /// </summary>
        public virtual void BeHit(int value, Vector2 hitPoint ,SoliderBase solider = null)
        {
         
            RefreshBlood();
            if (BloodUI != null)
            {
                BloodUI.RefreshBlood(Model.CurBlood, Model.CurMaxBlood);
            }

            if (FightPanel != null)
            {
                // Damage is floated as a negative number, while BeCure floats a positive one.
                FightPanel.OnFloatValue(CampType, -value, Camera.main.WorldToScreenPoint(hitPoint));
            }
            BeHitEffect(solider);
        }

        public virtual void BeCure(int value, Vector2 hitPoint)
        {
            RefreshBlood();
            if (BloodUI != null)
            {
                BloodUI.RefreshBlood(Model.CurBlood, Model.CurMaxBlood);
            }

            if (FightPanel != null)
            {
                FightPanel.OnFloatValue(CampType, value, Camera.main.WorldToScreenPoint(hitPoint));
            }
        }
        /// <summary>
        /// Collects the hit-effect cleanups that BeHitEffect registers; BeKilled runs them once and
        /// then clears the list.
        /// </summary>
        Action BeKilledCallBack;
        public virtual void BeKilled()
        {
            // Runs first so hit effects are pooled before the rest of the teardown.
            BeKilledCallBack?.Invoke();
            BeKilledCallBack = null;
            foreach (var item in BuffDic)
            {
                Trunk.PoolMgr.PutObj(item.Value);
            }
            BuffDic.Clear();

            // The death sound is played with a null owner, whereas attack and skill sounds pass
            // gameObject.
            if (Model.SoliderData.soliderv.deathSound != "")
            {
                Trunk.SoundMgr.PlaySound(Model.SoliderData.soliderv.deathSound, null);
            }

            // Parented to the unit's parent rather than the unit, so pooling the unit below
            // doesn't carry the effect with it.
            Game.Util.EffectTool.PlayEffect("RoleDeathEffect", "animation", EEffectType.Spin, EEffectModel.Once, transform.parent, transform.position, true, 1000, null, null);
            ClearEffect();

            Trunk.SoundMgr.ClearPlayerSource(gameObject);
            // Units in these id ranges play role_death and are pooled when the clip completes;
            // every other unit is pooled at once. For example, 6005 plays the death clip, while
            // 10001 falls in neither range and is pooled immediately.
            if (Model.SoliderId >= 1001 && Model.SoliderId <= 2999 || Model.SoliderId >= 6001 && Model.SoliderId <= 6017)
            {
                Skeleton.AnimationState.SetAnimation(0, "role_death", false);
                Skeleton.AnimationState.Complete -= DeathComplete;
                // DeathComplete is not filtered by clip name, so any Complete that follows on this
                // AnimationState triggers it.
                Skeleton.AnimationState.Complete += DeathComplete;
            }
            else
            {
                Trunk.PoolMgr.PutObj(gameObject);
            }

            if (BloodUI != null)
            {
                // The blood bar and LittelHead are destroyed, while the talk bubble below goes
                // back to the pool.
                Destroy(BloodUI.gameObject);
            }

            if (LittelHead != null)
            {
                Destroy(LittelHead.gameObject);
            }

            if (SoliderTalk != null)
            {
                Trunk.PoolMgr.PutObj(SoliderTalk.gameObject);
                SoliderTalk = null;
            }
        }

        /// <summary>
        /// Unsubscribes before pooling; otherwise the handler stays on the reused object's
        /// AnimationState and would pool it again on its next Complete.
        /// </summary>
        protected void DeathComplete(TrackEntry trackEntry)
        {
            Skeleton.AnimationState.Complete -= DeathComplete;
            Trunk.PoolMgr.PutObj(gameObject);
        }

        /// <summary>
        /// Starts one EffectTool shot per target, each carrying the same completeCallBack; an empty
        /// list starts none.
        /// </summary>
        public virtual void OnShoot(SoliderBase shooter, List<SoliderBase> beShooters, string bulletName,
            Action<SoliderBase, List<SoliderBase>> completeCallBack)
        {
            for (var i = 0; i < beShooters.Count; i++)
            {
                var beshoot = beShooters[i];
                EffectTool.Ins.Shoot(shooter, beshoot, bulletName, completeCallBack);
            }
        }

        /// <summary>
        /// Melee hit with no projectile: the callback runs at once with the target's BodyPoint
        /// position.
        /// </summary>
        public virtual void OnHit(SoliderBase hiters, SoliderBase beHiter, Action<SoliderBase, SoliderBase, Vector3> callBack)
        {
            callBack?.Invoke(hiters ,beHiter ,  beHiter.View.BodyPoint.position);
        }

        public void FireEffect(GameObject effect)
        {
            RemEffect(effect);
        }

        /// <summary>
        /// Matches by name rather than by reference, so when two tracked objects share a name, the
        /// first one added is pooled.
        /// </summary>
        public void RemEffect(GameObject effect)
        {
            var target = EffectPools.Find(a => a.name == effect.name);
            if (target != null)
            {
                Trunk.PoolMgr.PutObj(target);
                EffectPools.Remove(target);
            }
        }

        List<GameObject> EffectPools = new List<GameObject>();

        /// <summary>
        /// Takes an object from the pool and tracks it in EffectPools until RemEffect or
        /// CompeteEffect returns it.
        /// </summary>
        public GameObject FireEffect(string effectName)
        {
            var effect = Trunk.PoolMgr.GetObj(effectName);
            EffectPools.Add(effect);
            return effect;
        }

        /// <summary>
        /// Matches by reference; an object not tracked in EffectPools is left alone.
        /// </summary>
        public void CompeteEffect(GameObject obj)
        {
            if (EffectPools.Contains(obj))
            {
                Trunk.PoolMgr.PutObj(obj);
                EffectPools.Remove(obj);
            }
        }

        public virtual void ClearEffect()
        {
            // Each pass pools the first child, so the loop ends only if PutObj takes the child out
            // of EffectCont.
            while (EffectCont.childCount > 0)
            {
                Trunk.PoolMgr.PutObj(EffectCont.GetChild(0).gameObject);
            }

            foreach (var item in EffectDic)
            {
                Trunk.PoolMgr.PutObj(item.Value);
            }
            EffectDic.Clear();
        }

        /// <summary>
        /// Effects keyed by name; TriggerEffect stores only those created with isSolider set, and
        /// ClearEffect pools and clears them all.
        /// </summary>
        public Dictionary<string, GameObject> EffectDic = new Dictionary<string, GameObject>();

        /// <summary>
        /// Reuses the stored effect when one with this name exists; otherwise it creates a new one.
        /// When isRecycle is set, the completion callback drops the name from EffectDic.
        /// </summary>
        public GameObject TriggerEffect(string effectName, string aniName, Transform parent = null, bool isRecycle = true, bool isLoop = false, bool isSolider = false)
        {
                


            if (EffectDic.ContainsKey(effectName))
            {
                EffectUtil.CreateEffectOnce(this, EffectDic[effectName], aniName, parent, isRecycle, isLoop, () =>
                    {
                    if (isRecycle)
                    {
                        EffectDic.Remove(effectName);
                    }
                }); 
                // Returns the reused object, so two calls for the same stored name return the same
                // GameObject.
                return EffectDic[effectName];
            }
            
            GameObject effect = EffectUtil.CreateEffectOnce(this, effectName, aniName, parent, isRecycle, isLoop, () =>
            {
                if (isRecycle)
                {
                    if (EffectDic.ContainsKey(effectName))
                    {
                        EffectDic.Remove(effectName);
                    }
                }
            });
            if (isSolider)
            {
                // Only unit-owned effects are stored, so at most one stored effect exists per
                // name.
                EffectDic.Add(effectName, effect);
            }
            
            return effect;
        }
        
        #region 音效播放

        public virtual void Destroy()
        {
            
        }

        public void PlayWalkSound()
        {
        
        }

        public void StopWalkSound()
        {
        
        }

        /// <summary>
        /// Does nothing on an inactive object; otherwise it plays the configured voice and sound,
        /// each only if set, with this gameObject as owner.
        /// </summary>
        public void PlayAttackSound()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.attackVoice))
            {
                Trunk.SoundMgr.PlaySound(Model.SoliderData.soliderv.attackVoice,gameObject);
            }
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.attackSound))
            {
                Trunk.SoundMgr.PlaySound(Model.SoliderData.soliderv.attackSound,gameObject);
            }
        }
        /// <summary>
        /// Stops the same attack clips on this gameObject; unlike PlayAttackSound, it doesn't check
        /// activeSelf.
        /// </summary>
        public void StopAttackSound()
        {
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.attackVoice))
            {
                Trunk.SoundMgr.StopPlayerSource(gameObject , Model.SoliderData.soliderv.attackVoice);
            }
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.attackSound))
            {
                Trunk.SoundMgr.StopPlayerSource(gameObject , Model.SoliderData.soliderv.attackSound);
            }
        }

        /// <summary>
        /// Follows the same rules as PlayAttackSound but uses the skill voice and the skillkSound
        /// field.
        /// </summary>
        public void PlaySkillSound()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.skillVoice))
            {
                Trunk.SoundMgr.PlaySound(Model.SoliderData.soliderv.skillVoice,gameObject);
            }
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.skillkSound))
            {
                Trunk.SoundMgr.PlaySound(Model.SoliderData.soliderv.skillkSound,gameObject);
            }
        }
        public void StopSkillSound()
        {
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.skillVoice))
            {
                Trunk.SoundMgr.StopPlayerSource(gameObject , Model.SoliderData.soliderv.skillVoice);
            }
            if (!string.IsNullOrEmpty(Model.SoliderData.soliderv.skillkSound))
            {
                Trunk.SoundMgr.StopPlayerSource(gameObject , Model.SoliderData.soliderv.skillkSound);
            }
        }

        public void PlayBeKilledSound()
        {
        
        }

        public void PlayRoleVoive()
        {
        }

        #endregion

    }
}
