/*
 * Runs one fighting unit by pairing a SoliderModel, which holds its numbers, with a pooled
 * SoliderView and driving it each frame through SoliderStateCtrl and SkillCtrl. OnUpdate advances
 * the attack cooldown, fires a ready skill from Idle or Walk, asks SoliderCtrl to fill CurEnmeys,
 * and switches between Attack and Walk. Attack gives View.Attack three callbacks. Its hit callback
 * reaches OnHit or OnShoot, which call the target's BeAttack; that lowers blood, counts hits per
 * attacker and calls BeKilled at zero. Born must run before anything that touches View, and
 * SoliderCtrl must be assigned from outside because the constructor does not set it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// Subclasses change behaviour by overriding the virtual hooks. The defaults here never miss,
    /// never crit, are never invincible or knocked back, and play no skill trigger effect.
    /// </summary>
    public class SoliderBase
    {

        public SoliderModel Model
        {
            get; protected set;
        }

        public SoliderView View { get; protected set; }

        /// <summary>
        /// Separate from Model.ID, which BeAim and UnBeAim compare when they match aimers.
        /// </summary>
        public int ID
        {
            get; private set;
        }

        public List<SoliderBase> SelfSoliders;
        public List<SoliderBase> OtherSoliders;
        
        /// <summary>
        /// This class writes it directly only in Born, where it is set to None. Every other
        /// transition here goes through StateCtrl.SwitchState.
        /// </summary>
        public ESoliderState SoliderState;
        public SoliderStateCtrl StateCtrl;
        /// <summary>
        /// Not created by the constructor, but the enemy search in OnUpdate and BeKilled() both
        /// call it, so it must be assigned before either one runs.
        /// </summary>
        public SoliderCtrl SoliderCtrl;
        public SkillCtrl SkillCtrl;
        public ESoldierType SoldierType;  //士兵类型
        public ECampType CampType;   //阵营类型

        public Action<SoliderBase, SoliderBase> BeHitCallBack; //被攻击后
        public Action<SoliderBase, SoliderBase> BeCureCallBack; //被治疗后
        /// <summary>
        /// BeKilled() invokes it once with this unit and then clears it. BeAim adds handlers to the
        /// aimer's delegate so that a dying aimer removes itself from this unit's AimAllys or
        /// AimEmemys.
        /// </summary>
        public Action<SoliderBase> BeKilledCallBack;

        /// <summary>
        /// A pending flag: TryCrazy sets it, and EnterCrazy clears it when it applies the rage
        /// bonuses.
        /// </summary>
        public bool CanCrazy; //是否可以进入狂暴状态
        /// <summary>
        /// Once set by EnterCrazy, nothing in this class clears it, so TryCrazy and EnterCrazy do
        /// nothing for the rest of the unit's life.
        /// </summary>
        public bool Crazying; //狂暴状态
        /// <summary>
        /// 记录被其它士兵攻击的次数
        /// </summary>
        public Dictionary<int, int> BeAttackCountBySoliderId = new Dictionary<int, int>();
        /// <summary>
        /// Counts the same hits as BeAttackCountBySoliderId, but keyed by the attacker's ID instead
        /// of its SoliderId. Every damage path that takes an attacker updates both maps together.
        /// </summary>
        public Dictionary<int, int> BeAttackCountById = new Dictionary<int, int>();
        /// <summary>
        /// Each damage path invokes it after blood and view are updated. The value-only BeAttack
        /// passes null because it has no attacker.
        /// </summary>
        public Action<SoliderBase> BeAttackCallBack;
        public Action<SoliderBase> StartAttackCallBack;

        /// <summary>
        /// 目标
        /// </summary>
        public Transform MoveTarget = null;
        /// <summary>
        /// 瞄准这个士兵的敌方士兵
        /// </summary>
        public List<SoliderBase> AimEmemys = new List<SoliderBase>();
        /// <summary>
        /// 瞄准这个士兵的己方士兵
        /// </summary>
        public List<SoliderBase> AimAllys = new List<SoliderBase>();
        /// <summary>
        /// 当前瞄准这个士兵的敌人
        /// </summary>
        public List<SoliderBase> CurEnmeys = new List<SoliderBase>();
        /// <summary>
        /// Set by OnAttackStart and cleared by OnAttackComplete, so it covers the whole attack
        /// animation.
        /// </summary>
        public bool IsAttacking = false; //是否正在攻击
        /// <summary>
        /// Seconds since the last attack started. It starts at 9999 so the first attack is never
        /// held back. OnAttackStart resets it to 0, and OnUpdate adds deltaTime until it reaches
        /// CurHitSpeed / 1000.
        /// </summary>
        private float AttackCD;

        /// <summary>
        /// When false, OnUpdate never switches to Walk, and a unit without enemies keeps its
        /// current state.
        /// </summary>
        public bool CanWalk = true;
        
        /// <summary>
        /// Both controllers receive this unit as owner. View stays null until Born runs.
        /// </summary>
        public SoliderBase(SoliderModel model)
        {
            Model = model;
            StateCtrl = new SoliderStateCtrl(this);
            SkillCtrl = new SkillCtrl(this);
            BeAttackCountBySoliderId.Clear();
            BeAttackCountById.Clear();
            AttackCD = 9999;
        }
        /// <summary>
        /// 创建士兵时创建View
        /// </summary>
        /// <param name="content">父节点</param>
        /// <param name="bornPos">位置</param>
        /// <param name="campType"></param>
        public virtual void Born(Transform content, Vector3 bornPos, ECampType campType)
        {
            // The pool key comes from the model id, so SoliderId 1001 takes object "Solider1001".
            GameObject go = Game.Trunk.PoolMgr.GetObj($"Solider{Model.SoliderId}");
            go.transform.SetParent(content);
            go.transform.position = bornPos;
            View = go.GetComponent<SoliderView>();
            // From None, the first OnUpdate finds no enemies yet and, if CanWalk is true, switches
            // to Walk.
            SoliderState = ESoliderState.None;
            CampType = campType;
            View.Init(Model, campType, true);
        }
        #region 被击
        /// <summary>
        /// With these defaults, a base unit takes every normal hit at the given percent.
        /// </summary>
        public virtual bool IsMissAttack(SoliderBase firer)
        {
            return false;
        }
        public virtual bool IsInvincible() //是否无敌
        {
            return false;
        }
        public virtual bool IsKnockBack() //是否击退
        {
            return false;
        }
        public virtual bool IsCritical(SoliderBase firer) //暴击
        {
            return false;
        }
        public virtual int CriticalPrecent() //暴击加成
        {
            return 0;
        }
        /// <summary>
        /// 被攻击（普通攻击）
        /// </summary>
        /// <param name="firer">攻击方</param>
        /// <param name="hitPoint">受击点</param>
        public virtual void BeAttack(SoliderBase firer, Vector2 hitPoint, int attackPrecent = 100)
        {
            // Checks run in the order death, miss, invincible, knockback. Any one of them drops
            // the hit with no damage, callback or count.
            if (SoliderState == ESoliderState.Death)
            {
                return;
            }
            if (IsMissAttack(firer)) //未命中
            {
                return;
            }
            if (IsInvincible()) //无敌
            {
                return;
            }
            if (IsKnockBack()) //受击状态
            {
                return;
            }
            if (IsCritical(firer)) //暴击
            {
                // The attacker's percent replaces attackPrecent outright rather than adding to it.
                attackPrecent = firer.CriticalPrecent();
            }
            // CeilToInt rounds up. For example, CurHit 25 at 150 percent gives 37.5, which becomes
            // 38, so any positive attack deals at least 1.
            int value = Mathf.CeilToInt(firer.Model.CurHit * (attackPrecent / 100f));
            // While a shield is up, RefreshBlood takes the hit from the shield and leaves blood
            // unchanged.
            Model.RefreshBlood(value);
            View.BeHit(value, hitPoint, firer);
            BeAttackCallBack?.Invoke(firer);
            // Counted before the death check, so the killing blow is recorded too.
            RefreshBeAttackData(firer);
            if (Model.CurBlood <= 0) //存在死亡
            {
                BeKilled(firer);
            }
        }
        /// <summary>
        /// A raw-value hit with no attacker. There are no miss or critical checks and no hit
        /// counts. For example, hitValue 40 at 50 percent deals 20.
        /// </summary>
        public virtual void BeAttack(int hitValue, Vector2 hitPoint, int attackPrecent = 100)
        {
            if (SoliderState == ESoliderState.Death)
            {
                return;
            }
            if (IsInvincible()) //无敌
            {
                return;
            }
            if (IsKnockBack()) //受击状态
            {
                return;
            }
            int value = Mathf.CeilToInt(hitValue * (attackPrecent / 100f));
            Model.RefreshBlood(value);
            View.BeHit(value, hitPoint);
            BeAttackCallBack?.Invoke(null);
            if (Model.CurBlood <= 0) //存在死亡
            {
                BeKilled(null);
            }
        }
        #endregion

        #region 解除兽之怒意

        /// <summary>
        /// An Idle unit enters rage at once and replays its idle animation. In any other state,
        /// CanCrazy stays true until EnterCrazy is called later.
        /// </summary>
        public void TryCrazy()
        {
            if (SoliderState == ESoliderState.Death || Crazying)
            {
                return;
            }
            CanCrazy = true;
            if (SoliderState == ESoliderState.Idle)
            {
                EnterCrazy();
                View.Idle();
            }
        }

        /// <summary>
        /// Because it clears CanCrazy and sets Crazying, the bonuses apply once per TryCrazy.
        /// </summary>
        public void EnterCrazy()
        {
            if (CanCrazy && !Crazying)
            {
                CanCrazy = false;
                Crazying = true;
                
                //狂暴攻击系数变0.2倍
                Model.CurAddHit = Mathf.CeilToInt(Model.BaseMaxHit * 0.2f);
                //增加攻击速度速度
                Model.CurHitSpeed = Mathf.CeilToInt(Model.CurHitSpeed * 0.8f);

                //狂暴增加移动速度(60%-->系数1.6)
                Model.MoveSpeed = Mathf.CeilToInt(Model.MoveSpeed * 1.6f);

                // The view moves at its own WalkSpeed, so the new speed must be copied across.
                View.WalkSpeed = Model.MoveSpeed;
                View.Crazy();
            }
        }


        #endregion

        /// <summary>
        /// 刷新被打数据
        /// </summary>
        /// <param name="firer"></param>
        protected virtual void RefreshBeAttackData(SoliderBase firer)
        {
            // The first hit from a key adds 1 and later hits increment it. Only the attacker-based
            // BeAttack calls this, while BeAttackByPrecent and BeAttackByValue repeat the same
            // steps inline.
            if (!BeAttackCountBySoliderId.ContainsKey(firer.Model.SoliderId))
            {
                BeAttackCountBySoliderId.Add(firer.Model.SoliderId, 1);
            }
            else
            {
                BeAttackCountBySoliderId[firer.Model.SoliderId]++;
            }
            if (!BeAttackCountById.ContainsKey(firer.ID))
            {
                BeAttackCountById.Add(firer.ID, 1);
            }
            else
            {
                BeAttackCountById[firer.ID]++;
            }
        }
        /// <summary>
        /// 根据SoliderID获取被攻击次数
        /// </summary>
        /// <param name="soliderId"></param>
        /// <returns></returns>
        public int GetSoliderBeAttackCountBySoliderId(int soliderId)
        {
            // An id that has never hit this unit returns 0 rather than throwing.
            if (BeAttackCountBySoliderId.ContainsKey(soliderId))
            {
                return BeAttackCountBySoliderId[soliderId];
            }
            return 0;
        }
        /// <summary>
        /// /根据ID获取被攻击次数
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetSoliderBeAttackCountById(int id)
        {
            if (BeAttackCountById.ContainsKey(id))
            {
                return BeAttackCountById[id];
            }
            return 0;
        }
        /// <summary>
        /// 死亡
        /// </summary>
        public virtual void BeKilled(SoliderBase firer)
        {
            // This overload passes firer to the Death state. Unlike BeKilled(), it does not notify
            // SoliderCtrl, clear fight timers, play View.BeKilled or invoke BeKilledCallBack
            // itself.
            StateCtrl.SwitchState(ESoliderState.Death, new object[]{ firer });
            //将击杀士兵数存储
            if (View.CampType == ECampType.Red)
            {
                // Only units whose view camp is Red add to the player's kill total, and the player
                // info is saved on each such kill.
                Singleton<PlayerModel>.Ins.PlayerInfo.TotalJibaiMonster++;
                Game.Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
            }
        }

        /// <summary>
        /// Aimers are split by camp and deduplicated by Model.ID. The return keeps a same-camp
        /// aimer out of AimEmemys.
        /// </summary>
        public virtual void BeAim(SoliderBase solider)
        {
            if (solider.CampType == this.CampType)
            {
                SoliderBase aimingAlly = AimAllys.Find(a => a.Model.ID == solider.Model.ID);
                if (aimingAlly == null)
                {
                    AimAllys.Add(solider);
                    solider.BeKilledCallBack += (SoliderBase e) =>
                    {
                        AimAllys.Remove(e);
                    };
                }
                return;
            }
            SoliderBase aimingEnemy = AimEmemys.Find(a => a.Model.ID == solider.Model.ID);
            if (aimingEnemy == null)
            {
                AimEmemys.Add(solider);
                solider.BeKilledCallBack += (SoliderBase e) =>
                {
                    AimEmemys.Remove(e);
                };
            }
        }

        /// <summary>
        /// Looks the aimer up by Model.ID in the list for its camp and removes it if found.
        /// </summary>
        public virtual void UnBeAim(SoliderBase solider)
        {
            if (solider.CampType == this.CampType)
            {
                SoliderBase aimingAlly = AimAllys.Find(a => a.Model.ID == solider.Model.ID);
                if (aimingAlly != null)
                {
                    AimAllys.Remove(solider);
                    solider.BeKilledCallBack -= (SoliderBase e) =>
                    {
                        AimAllys.Remove(e);
                    };
                }
                return;
            }
            SoliderBase aimingEnemy = AimEmemys.Find(a => a.Model.ID == solider.Model.ID);
            if (aimingEnemy != null)
            {
                AimEmemys.Remove(solider);
                solider.BeKilledCallBack -= (SoliderBase e) =>
                {
                    AimEmemys.Remove(e);
                };
            }
        }

        /// <summary>
        /// 醫療症狀
        /// </summary>
        /// <param name="curValue"></param>
        /// <param name="hitPoint"></param>
        public virtual void BeCure(int curValue, Vector2 hitPoint)
        {
            // No state check is made. CureBlood caps blood at CurMaxBlood, so 90 of 100 healed by
            // 30 ends at 100, while the view is still given the full 30.
            Model.CureBlood(curValue);
            View.BeCure(curValue, hitPoint);
        }

        /// <summary>
        /// The trigger roll is made on the attacker's model. This path skips the miss, invincible,
        /// knockback and critical checks and does not call BeKilled.
        /// </summary>
        public virtual void BeAttackByPrecent(SoliderBase solider, Vector2 hitPoint, int hitPrecent)
        {
            if (!solider.Model.IsHitTrigger()) //触击
            {
                return;
            }
            if (!CanBeHit())
            {
                return;
            }
            //常規傷害
            int hitValue = Mathf.CeilToInt(solider.Model.CurHit * (hitPrecent / 100f));
            Model.RefreshBlood(hitValue);
            View.BeHit(hitValue, hitPoint, solider);
            BeAttackCallBack?.Invoke(solider);
            if (!BeAttackCountBySoliderId.ContainsKey(solider.Model.SoliderId))
            {
                BeAttackCountBySoliderId.Add(solider.Model.SoliderId, 1);
            }
            else
            {
                BeAttackCountBySoliderId[solider.Model.SoliderId]++;
            }
            if (!BeAttackCountById.ContainsKey(solider.ID))
            {
                BeAttackCountById.Add(solider.ID, 1);
            }
            else
            {
                BeAttackCountById[solider.ID]++;
            }

        }

        /// <summary>
        /// Same gating and bookkeeping as BeAttackByPrecent, but hitValue is applied unscaled.
        /// </summary>
        public virtual void BeAttackByValue(SoliderBase solider, Vector2 hitPoint, int hitValue)
        {
            if (!solider.Model.IsHitTrigger()) //触击
            {
                return;
            }
            if (!CanBeHit())
            {
                return;
            }
            //常規傷害
            Model.RefreshBlood(hitValue);
            View.BeHit(hitValue, hitPoint, solider);
            BeAttackCallBack?.Invoke(solider);


            if (!BeAttackCountBySoliderId.ContainsKey(solider.Model.SoliderId))
            {
                BeAttackCountBySoliderId.Add(solider.Model.SoliderId, 1);
            }
            else
            {
                BeAttackCountBySoliderId[solider.Model.SoliderId]++;
            }
            if (!BeAttackCountById.ContainsKey(solider.ID))
            {
                BeAttackCountById.Add(solider.ID, 1);
            }
            else
            {
                BeAttackCountById[solider.ID]++;
            }

        }

        /// <summary>
        /// The Death check makes repeated calls return early. The steps run in order: switch state,
        /// notify SoliderCtrl, drop timers keyed by Model.ID, play the death view, then fire and
        /// clear the callbacks so each handler runs once.
        /// </summary>
        public virtual void BeKilled()
        {
            // callers run this after BeAttack already killed the unit
            if (SoliderState == ESoliderState.Death)
            {
                return;
            }
            StateCtrl.SwitchState(ESoliderState.Death, null);
            SoliderCtrl.SoliderBeKilled(this);
            View.FightMgr.RemoveTimerKey(Model.ID);
            View.FightMgr.RemoveHitTimerKey(Model.ID);
            View.BeKilled();
            BeKilledCallBack?.Invoke(this);
            BeKilledCallBack = null;
            //將擊殺士兵數存儲
            if (View.CampType == ECampType.Red)
            {
                Singleton<PlayerModel>.Ins.PlayerInfo.TotalJibaiMonster++;
                Game.Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
            }
        }

        #region StateSwitch
        public virtual void OnUpdate()
        {
            if (SoliderState == ESoliderState.Death)
            {
                return;
            }
            // Checked before the increment. For example, CurHitSpeed 1200 needs 1.2 seconds from
            // the last attack start.
            bool canAttack = AttackCD >= Model.CurHitSpeed / 1000f;
            if (!canAttack)
            {
                AttackCD += Time.deltaTime;
            }

            // Skills tick in every living state, including HitBack and BeCtrl.
            SkillCtrl.OnUpdate();
            // During HitBack even the state controller is not updated.
            if (this.SoliderState == ESoliderState.HitBack)
            {
                return;
            }
            if (this.SoliderState == ESoliderState.BeCtrl)
            {
                StateCtrl.OnUpdate();
                return;
            }
            if (this.SoliderState == ESoliderState.Idle || this.SoliderState == ESoliderState.Walk)
            {
                // A ready skill can only start from Idle or Walk, and it pre-empts searching and
                // attacking for that frame.
                if (this.SkillCtrl.CurrentSkill != null && this.SkillCtrl.CurrentSkill.SkillState == ESkillState.ReadyFire)
                {
                    if (this.SoliderState != ESoliderState.Skill)
                    {
                        StateCtrl.SwitchState(ESoliderState.Skill);
                    }
                    SkillCtrl.CurrentSkill.SkillFire();
                    return;
                }
            }

            //只要在攻击中或技能准备阶段或技能阶段，都不允许打断
            if (this.SoliderState == ESoliderState.Attack)
            {
                StateCtrl.OnUpdate();
                return;
            }
            if (this.SoliderState != ESoliderState.Skill)
            {
                if (this.SoliderState == ESoliderState.Walk || this.SoliderState == ESoliderState.Idle)
                {
                    // Enemies are searched for only in Walk or Idle. In other states, the
                    // CurEnmeys from the last search is reused.
                    SearchEnemysNew();
                }
                if (CurEnmeys.Count > 0)
                {
                    if (this.SoliderState != ESoliderState.Attack)
                    {
                        // When enemies are present but the cooldown is still running, the unit
                        // keeps its current state instead of walking.
                        if (canAttack)
                        {
                            StateCtrl.SwitchState(ESoliderState.Attack);
                        }
                    }
                }
                else if(this.SoliderState != ESoliderState.Walk && CanWalk)
                {
                    StateCtrl.SwitchState(ESoliderState.Walk);
                }
            }
            // Reached in the None and Skill states and after any switch made above.
            StateCtrl.OnUpdate();
        }

        /// <summary>
        /// 是否可以切換狀態
        /// </summary>
        public virtual bool CanChangeState()
        {
            // Only BeCtrl blocks a change.
            return SoliderState != ESoliderState.BeCtrl;
        }

        /// <summary>
        /// 是否可以被击退
        /// </summary>
        /// <returns></returns>
        public virtual bool CanBeKnockback()
        {
            // Death and Skill are never knocked back. BeCtrl blocks knockback only for the
            // Invincible and KnockBack control types.
            if (SoliderState == ESoliderState.Death)
            {
                return false;
            }
            if (SoliderState == ESoliderState.BeCtrl)
            {
                // The cast relies on the current state object being a SoliderState_BeCtrl whenever
                // SoliderState is BeCtrl.
                ECtrlType ctrlType = (StateCtrl.CurrentState as SoliderState_BeCtrl).CtrlType;
                if (ctrlType == ECtrlType.Invincible || ctrlType == ECtrlType.KnockBack)
                {
                    return false;
                }
            }
            if (SoliderState == ESoliderState.Skill)
            {
                return false;
            }
            return true;
        }

        public virtual bool CanSwitchWalk()
        {
            return CanWalk;
        }
        public virtual void SearchEnemysNew(float dis = 2)
        { 
            // The dis argument is not used; the range passed is Model.HitDistance.
            SoliderCtrl.SearchEnemyNew(this,Model.HitDistance);
        }
        public virtual void SearchEnemys(float dis = 2)
        {

            // Both branches make the same call, so the pathfinding state does not change the
            // search.
            if (View.Pathfinding != null && View.Pathfinding.currentState == SideScrollerPathfinding.PathfindingState.TargetReached)
            {
                SoliderCtrl.SearchEnemy(1, this, Model.HitDistance);
            }
            else
            {
                SoliderCtrl.SearchEnemy(1, this, Model.HitDistance);
            }
        }

        /// <summary>
        /// Targeting also excludes HitBack, while CanBeHit, used by the BeAttackBy paths, excludes
        /// only Death.
        /// </summary>
        public virtual bool CanBeAttack()
        {
            return SoliderState != ESoliderState.HitBack && SoliderState != ESoliderState.Death;
        }

        public virtual bool CanBeHit()
        {
            return SoliderState != ESoliderState.Death;
        }

        public virtual void Attack()
        {
            if (CurEnmeys.Count <= 0)
            {
                return;
            }
            // The first entry of CurEnmeys is the target that the unit turns to face.
            SoliderBase enemy = CurEnmeys[0];
            //訥金寶不轉向，玩家自己要換方向撿
            if (Model.SoliderId != 3001)
            {
                float scale = enemy.View.transform.position.x > View.transform.position.x ? 1 : -1;
                if (scale != View.transform.localScale.x)
                {
                    // Flipping localScale.x mirrors the unit toward the target: +1 when the target
                    // is further right, otherwise -1.
                    View.transform.localScale = new Vector3(scale, 1, 1);
                }
            }
            if (enemy != null && enemy.CanBeAttack())
            {
                // The callbacks fire at the start, hit and end of the attack animation, and lead
                // to OnAttackStart, OnAttack and OnAttackComplete.
                View.Attack(() =>
                {
                    OnAttackStart();
                }, () =>
                {
                    OnAttack();
                }, () =>
                {
                    OnAttackComplete();
                });
            }
        }

        public virtual void OnAttackStart()
        {
            // The cooldown is timed from the start of the animation, not its end.
            AttackCD = 0;
            IsAttacking = true;
        }

        public virtual void OnAttackComplete()
        {
            IsAttacking = false;
            // Returning to Idle lets the next OnUpdate search again and start another attack once
            // AttackCD allows.
            StateCtrl.SwitchState(ESoliderState.Idle);
        }

        public virtual void OnAttack()
        {
            // attackType 0 hits only the first enemy through OnHit. Any other value hits every
            // attackable enemy through OnShoot.
            if(Model.SoliderData.soliderm.attackType == 0)
            {
                try
                {
                    OnHit();
                }
                catch (Exception)
                {
                    throw;
                }
                
            }
            else
            {
                OnShoot();
            }
        }

        public virtual string GetBulletName()
        {
            // For example, SoliderId 1001 gives "Bullet_1001".
            return $"Bullet_{Model.SoliderId}";
        }

        public virtual void OnShoot()
        {
            if (CurEnmeys.Count > 0)
            {

                for (int i = 0; i < CurEnmeys.Count; i++)
                {
                    SoliderBase enemy = CurEnmeys[i];
                    if (!enemy.CanBeAttack())
                    {
                        continue;
                    }
                    // Each target takes the default 100 percent, at its TopPoint.
                    enemy.BeAttack(this, enemy.View.TopPoint.position);
                }
            }
        }


        public virtual void OnHit()
        {
            if (CurEnmeys.Count > 0)
            {
                SoliderBase enemy = CurEnmeys[0];
                if (enemy == null || !enemy.CanBeAttack())
                {
                    return;
                }
                // Only the first enemy is hit, at its BodyPoint.
                enemy.BeAttack(this, enemy.View.BodyPoint.position);
            }
        }

        public virtual void OnHitEffect()
        {

        }

        public virtual bool CanBeSkill(Skill skill)
        {

            return true;
        }
        protected virtual bool SkillCompleteChange()
        {

            return true;
        }

        public virtual void Skill(Skill skill, List<SoliderBase> targets, Action callBack = null)
        {
            //targets 是能选择的目標
            View.Skill(skill, targets, () =>
            {
                OnSkillStart(skill, targets);
            }, ()=>
            {
                OnSkillTrigger(skill, targets);
            },() => 
            {
                OnSkillComplete(skill, targets);
            });
        }

        public virtual void OnSkillStart(Skill skill, List<SoliderBase> targets)
        {

        }

        protected virtual bool PlaySkillTriggerEffect()
        {
            //是否播放效果： 主动技能有的播放，被动技能没有
            return false;
        }

        public virtual void OnSkillTrigger(Skill skill, List<SoliderBase> targets)
        {
            if(PlaySkillTriggerEffect())
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    SoliderBase solider = targets[i];
                    // One pooled effect per target, keyed by skill id and parented to that
                    // target's EffectCont, with a small negative z offset.
                    GameObject go = Game.Trunk.PoolMgr.GetObj($"Skill_{skill.Model.SkillId}Effect");
                    go.transform.SetParent(solider.View.EffectCont);
                    go.transform.localPosition = new Vector3(0f, 0f, -0.001f);
                    go.transform.localScale = Vector3.one;
                }
            }
            skill?.SkillTrigger(targets); // Solider_6006's rebirth plays a skill without one (Skill(null, null, null))
        }

        public virtual void OnSkillComplete(Skill skill, List<SoliderBase> targets)
        {
            // Returning to Idle lets OnUpdate resume searching and attacking.
            StateCtrl.SwitchState(ESoliderState.Idle);
        }
        #endregion
    }
}
