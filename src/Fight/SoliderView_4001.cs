/*
 * Builds a soldier view from a main Spine skeleton plus eight part skeletons whose skins come from
 * the equipment in the HeroModel singleton. Init runs the base setup and then _heroInit, which
 * skins or hides each part by equip id and sets heroType. Attack, Idle, Walk and InCtrl put the
 * same animation name on the main skeleton and every part so they move together. Only the main
 * skeleton's events drive the attack callbacks.
 */
using System;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace Fight
{
    public class SoliderView_4001 : SoliderView
    {
        /// <summary>
        /// Part skeletons drawn with the main Skeleton; all eight receive the same animation calls,
        /// including any whose GameObject _heroInit has deactivated.
        /// </summary>
        public SkeletonAnimation Head;
        public SkeletonAnimation Kuzi;
        public SkeletonAnimation Yifu;
        public SkeletonAnimation LHand;
        public SkeletonAnimation RHand;
        public SkeletonAnimation Wuqi;
        public SkeletonAnimation Wuqi_right;
        public SkeletonAnimation Wuqi_left;
        
        /// <summary>
        /// Set by _heroInit: weapon ids 3, 12, 13 and 14 give Long, any other id Short.
        /// </summary>
        private EHeroType heroType;

        public override void Init(SoliderModel model, ECampType campType, bool showLittle = true)
        {
            base.Init(model, campType, showLittle);
            _heroInit();
        }

        private void _heroInit()
        {
            // Each slot read below defaults to id 1 when the slot is null, so an empty WuqiEquip
            // still yields the wuqi1 skin and the Short type.
            int wuqiEquipId = 1;
            if (Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip != null)
            {
                wuqiEquipId = Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip.EquuipId;
            }

            switch (wuqiEquipId)
            {
                case 3:
                case 12:
                case 13:
                case 14:
                    heroType = EHeroType.Long;
                    break;
                default:
                    heroType = EHeroType.Short;
                    break;
            }

            // Ids 1 to 20 get a skin; any other id hides Wuqi, while Wuqi_right and Wuqi_left keep
            // whatever active state they already had.
            if (wuqiEquipId >= 1 && wuqiEquipId <= 20)
            {
                // Ids 11 and 17 use the split pair instead of Wuqi: id 11 sets wuqi11_youshou on
                // Wuqi_right and wuqi11_zuoshou on Wuqi_left, then only the pair is shown.
                if (wuqiEquipId == 11 || wuqiEquipId == 17)
                {
                    // Initialize(true) rebuilds each SkeletonAnimation first, so the following
                    // SetSkin acts on a freshly built Skeleton.
                    Wuqi_right.Initialize(true);
                    Wuqi_left.Initialize(true);
                    Wuqi_right.Skeleton.SetSkin($"wuqi{wuqiEquipId}_youshou");
                    Wuqi_left.Skeleton.SetSkin($"wuqi{wuqiEquipId}_zuoshou");
                    Wuqi.gameObject.SetActive(false);
                    Wuqi_right.gameObject.SetActive(true);
                    Wuqi_left.gameObject.SetActive(true);
                }
                else
                {
                    // Any other id in range uses the single Wuqi part; for example, id 5 sets skin
                    // wuqi5 and hides the split pair.
                    Wuqi.Initialize(true);
                    Wuqi.Skeleton.SetSkin($"wuqi{wuqiEquipId}");
                    switch (wuqiEquipId)
                    {
                        // The same four ids that make heroType Long also get a local z of 0.001;
                        // other ids leave Wuqi's local position untouched.
                        case 3:
                        case 12:
                        case 13:
                        case 14:
                            Wuqi.transform.localPosition = new Vector3(0, 0, 0.001f);
                            break;
                    }
                    Wuqi.gameObject.SetActive(true);
                    Wuqi_right.gameObject.SetActive(false);
                    Wuqi_left.gameObject.SetActive(false);
                } 
            }
            else
            {
                Wuqi.gameObject.SetActive(false);
            }
            
            int headEquipId = 1;
            if (Singleton<HeroModel>.Ins.HeroEquip.HeadEquip != null)
            {
                headEquipId = Singleton<HeroModel>.Ins.HeroEquip.HeadEquip.EquuipId;
            }
            
            // Head skins exist for ids 1 to 10, so id 4 gives toushi4, while an id such as 12
            // hides Head instead.
            if (headEquipId >= 1 && headEquipId <= 10)
            {
                Head.Initialize(true);
                Head.Skeleton.SetSkin($"toushi{headEquipId}");
            }
            else
            {
                Head.gameObject.SetActive(false);
            }
            
            int upEquipId = 1;
            if (Singleton<HeroModel>.Ins.HeroEquip.UpEquip != null)
            {
                upEquipId = Singleton<HeroModel>.Ins.HeroEquip.UpEquip.EquuipId;
            }
            
            // Ids 1 to 10 set yifu{id} on Yifu and the matching _zuoshou and _youshou skins on
            // LHand and RHand; this branch does not change any part's active state.
            if (upEquipId >= 1 && upEquipId <= 10)
            {
                Yifu.Initialize(true);
                LHand.Initialize(true);
                RHand.Initialize(true);
                Yifu.Skeleton.SetSkin($"yifu{upEquipId}");
                LHand.Skeleton.SetSkin($"yifu{upEquipId}_zuoshou");
                RHand.Skeleton.SetSkin($"yifu{upEquipId}_youshou");
            }
            else
            {
                // Outside that range the hands are forced active and given the kongbai_zuoshou and
                // kongbai_youshou skins, while only Yifu is hidden.
                Yifu.gameObject.SetActive(false);
                LHand.gameObject.SetActive(true);
                RHand.gameObject.SetActive(true);
                LHand.Initialize(true);
                RHand.Initialize(true);
                LHand.Skeleton.SetSkin("kongbai_zuoshou");
                RHand.Skeleton.SetSkin("kongbai_youshou");
            }
            
            int downEquipId = 1;
            if (Singleton<HeroModel>.Ins.HeroEquip.DownEquip != null)
            {
                downEquipId = Singleton<HeroModel>.Ins.HeroEquip.DownEquip.EquuipId;
            }
            
            // Kuzi follows the same 1 to 10 rule: id 2 gives kuzi2, and any other id hides it.
            if (downEquipId >= 1 && downEquipId <= 10)
            {
                Kuzi.Initialize(true);
                Kuzi.Skeleton.SetSkin($"kuzi{downEquipId}");
            }
            else
            {
                Kuzi.gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Builds the attack animation name from the current WuqiEquip id on every call, so an
        /// equip change shows on the next attack. Id 7 gives role_attackwuqi7, a null slot gives
        /// role_attackwuqi1, and ids outside 1 to 20 still produce a name.
        /// </summary>
        public override void Attack(Action onAttackStartCallBack, 
            Action onAttackTriggerCallBack, 
            Action onAttackCompleteCallBack)
        {
            int wuqiEquipId = 1;
            if (Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip != null)
                wuqiEquipId = Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip.EquuipId;
            AttackAniName = "role_attackwuqi" + wuqiEquipId.ToString();
            _heroAttack(
                onAttackStartCallBack, 
                onAttackTriggerCallBack, 
                onAttackCompleteCallBack);
        }

        /// <summary>
        /// Plays AttackAniName once on the main skeleton and all eight parts, then queues looping
        /// role_idle. With a delay of 0, Spine starts a queued entry when the previous one ends, so
        /// each part returns to idle by itself after the attack.
        /// </summary>
        private void _heroAttack(Action onAttackStartCallBack, 
            Action onAttackTriggerCallBack, 
            Action onAttackCompleteCallBack)
        {
            Skeleton.AnimationState.SetAnimation(0, AttackAniName, false);
            Skeleton.AnimationState.AddAnimation(0, "role_idle", true, 0);
            Head.AnimationState.SetAnimation(0, AttackAniName, false);
            Head.AnimationState.AddAnimation(0, "role_idle", true, 0);
            Kuzi.AnimationState.SetAnimation(0, AttackAniName, false);
            Kuzi.AnimationState.AddAnimation(0, "role_idle", true, 0);
            Yifu.AnimationState.SetAnimation(0, AttackAniName, false);
            Yifu.AnimationState.AddAnimation(0, "role_idle", true, 0);
            LHand.AnimationState.SetAnimation(0, AttackAniName, false);
            LHand.AnimationState.AddAnimation(0, "role_idle", true, 0);
            RHand.AnimationState.SetAnimation(0, AttackAniName, false);
            RHand.AnimationState.AddAnimation(0, "role_idle", true, 0);
            Wuqi.AnimationState.SetAnimation(0, AttackAniName, false);
            Wuqi.AnimationState.AddAnimation(0, "role_idle", true, 0);
            Wuqi_left.AnimationState.SetAnimation(0, AttackAniName, false);
            Wuqi_left.AnimationState.AddAnimation(0, "role_idle", true, 0);
            Wuqi_right.AnimationState.SetAnimation(0, AttackAniName, false);
            Wuqi_right.AnimationState.AddAnimation(0, "role_idle", true, 0);
            // Callbacks are stored before OnAttackStart runs so it and the handlers below see this
            // attack's callbacks.
            OnAttackStartCallBack = onAttackStartCallBack;
            OnAttackCompleteCallBack = onAttackCompleteCallBack;
            OnAttackTriggerCallBack = onAttackTriggerCallBack;
            OnAttackStart();
            // Only the main Skeleton's Event and Complete are subscribed, so the part skeletons
            // never drive the callbacks; removing before adding keeps one subscription across
            // repeated attacks.
            if (Skeleton != null)
                Skeleton.AnimationState.Event -= OnAttackTrigger;
            if (Skeleton != null)
                Skeleton.AnimationState.Event += OnAttackTrigger;
            if (Skeleton != null)
                Skeleton.AnimationState.Complete -= OnAttackComplete;
            if (Skeleton != null)
                Skeleton.AnimationState.Complete += OnAttackComplete;
            PlayAttackSound();
        }

        /// <summary>
        /// Puts every skeleton on looping role_idle, which also discards the idle queued by an
        /// attack, and stops both the attack and skill sounds.
        /// </summary>
        public override void Idle()
        {
            if (Skeleton != null)
                Skeleton.AnimationState.SetAnimation(0, "role_idle", true);
            StopAttackSound();
            StopSkillSound();
            Head.AnimationState.SetAnimation(0, "role_idle", true);
            Kuzi.AnimationState.SetAnimation(0, "role_idle", true);
            Yifu.AnimationState.SetAnimation(0, "role_idle", true);
            LHand.AnimationState.SetAnimation(0, "role_idle", true);
            RHand.AnimationState.SetAnimation(0, "role_idle", true);
            Wuqi.AnimationState.SetAnimation(0, "role_idle", true);
            Wuqi_right.AnimationState.SetAnimation(0, "role_idle", true);
            Wuqi_left.AnimationState.SetAnimation(0, "role_idle", true);
        }

        /// <summary>
        /// Loops role_walk on every skeleton; unlike Idle, it stops only the attack sound, leaving
        /// any skill sound playing.
        /// </summary>
        public override void Walk()
        {
            if (Skeleton != null)
                Skeleton.AnimationState.SetAnimation(0, "role_walk", true);
            StopAttackSound();
            Head.AnimationState.SetAnimation(0, "role_walk", true);
            Kuzi.AnimationState.SetAnimation(0, "role_walk", true);
            Yifu.AnimationState.SetAnimation(0, "role_walk", true);
            LHand.AnimationState.SetAnimation(0, "role_walk", true);
            RHand.AnimationState.SetAnimation(0, "role_walk", true);
            Wuqi.AnimationState.SetAnimation(0, "role_walk", true);
            Wuqi_left.AnimationState.SetAnimation(0, "role_walk", true);
            Wuqi_right.AnimationState.SetAnimation(0, "role_walk", true);
        }

        /// <summary>
        /// Runs base.InCtrl first, then sets role_idle on every skeleton, overriding whatever
        /// animation the base may have started on the main one.
        /// </summary>
        public override void InCtrl()
        {
            base.InCtrl();
            Skeleton.AnimationState.SetAnimation(0, "role_idle", true);
            Head.AnimationState.SetAnimation(0, "role_idle", true);
            Kuzi.AnimationState.SetAnimation(0, "role_idle", true);
            Yifu.AnimationState.SetAnimation(0, "role_idle", true);
            LHand.AnimationState.SetAnimation(0, "role_idle", true);
            RHand.AnimationState.SetAnimation(0, "role_idle", true);
            Wuqi.AnimationState.SetAnimation(0, "role_idle", true);
            Wuqi_left.AnimationState.SetAnimation(0, "role_idle", true);
            Wuqi_right.AnimationState.SetAnimation(0, "role_idle", true);
        }

        protected override void OnSkillStart()
        {
            base.OnSkillStart();
        }
    }
}
