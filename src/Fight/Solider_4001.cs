/*
 * Runs a hero soldier whose attack behaviour depends on the hero's equipped weapon. The
 * constructor turns the equipped weapon's ID into a weapon id, loads that equip's config for
 * attack type and reach, and copies the hero's current total attack and blood into the model.
 * Attack rolls _weaponSkillTrigger or advances _attackCount for the current weapon, and the
 * routine that OnAttack picks by weapon id reads those fields. The weapon routines centre on the
 * front entry CurEnmeys[0], several also sweep SoliderCtrl.OtherSoliderPool, and every kill they
 * make is removed from CurEnmeys. Being hit can start an immediate counterattack for weapons 10
 * and 15.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fight
{
    public class Solider_4001 : SoliderBase
    {
        /// <summary>
        /// Weapon id derived from the equipped weapon; it selects the branch taken in Attack,
        /// OnAttack, OnBeAttack and BeAttack.
        /// </summary>
        private int _weaponId;
        /// <summary>
        /// Config of the equipped weapon, or of equip 9001 when nothing is equipped; it supplies
        /// the attack type and the two hit distance bounds.
        /// </summary>
        private Equip equip;
        private int _equipId;

        /// <summary>
        /// 武器技能是否发动
        /// </summary>
        private bool _weaponSkillTrigger;

        /// <summary>
        /// 攻击计数
        /// </summary>
        private int _attackCount;

        /// <summary>
        /// Builds the soldier from the hero's equipment and attributes as they are at construction
        /// time; later equipment changes are not picked up by this instance.
        /// </summary>
        public Solider_4001(SoliderModel model) : base(model)
        {
            // With no weapon equipped the soldier falls back to equip 9001, which gives weapon id
            // 1 under the same minus-9000 rule used in the other branch.
            if (Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip == null)
            {
                this._weaponId = 1;
                this._equipId = 9001;
            }
            else
            {
                // Weapon id is the equip ID minus 9000, e.g. an equipped ID of 9013 gives weapon
                // id 13, which makes OnAttack run _WeaponAttack_13_new.
                this._weaponId = Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip.ID - 9000;
                this._equipId = Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip.ID;
            }

            // The config is looked up by full equip ID and its AttackType overwrites the
            // attackType stored in the soldier data.
            equip = Game.Trunk.ConfigMgr.GetEquip(this._equipId);
            this.Model.SoliderData.soliderm.attackType = equip.AttackType;
            _attackCount = 0;
            // Hit distance is drawn once here between the two ExtraParam1 bounds, so two soldiers
            // with the same weapon can end up with different reach.
            this.Model.HitDistance = Random.Range(equip.ExtraParam1[0], equip.ExtraParam1[1]);
            // Weapon 6 gets two extra units of reach; _WeaponAttack_6_new uses HitDistance as how
            // far past the target its piercing hit extends.
            if (this._weaponId == 6)
            {
                this.Model.HitDistance += 2;
            }

            // OnBeAttack acts only for weapon 15, but it is attached for every weapon and filters
            // on _weaponId itself.
            this.BeAttackCallBack += this.OnBeAttack;
            // Attributes are refreshed first, so the attack and blood copied below are the current
            // totals.
            Singleton<HeroModel>.Ins.RefreshHeroTotalAttribute();
            Model.BaseMaxHit = Singleton<HeroModel>.Ins.HeroTotalAttribute.CurAttack;
            Model.BaseMaxBlood = Singleton<HeroModel>.Ins.HeroTotalAttribute.CurBlood;
            // Current blood starts equal to the new maximum.
            Model.CurBlood = this.Model.BaseMaxBlood;
        }

        /// <summary>
        /// Sets per-weapon state before the base attack runs. Random.Range(0, 100) returns an
        /// integer from 0 to 99, so &gt;= 90 passes on 10 of 100 values (10%), &gt;= 80 on 20%,
        /// &gt;= 75 on 25% and &gt;= 60 on 40%. Weapons with no case here leave _weaponSkillTrigger
        /// at whatever value it last held.
        /// </summary>
        public override void Attack()
        {
            switch (this._weaponId)
            {
                case 1:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 90;
                    break;
                case 2:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 80;
                    break;
                case 5:
                    // Weapon 5 alternates _attackCount 1, 0, 1, 0; _WeaponAttack_5_new does its
                    // area strike when the count is 0, so on every second attack.
                    this._attackCount++;
                    this._attackCount %= 2;
                    break;
                case 9:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 80;
                    break;
                case 10:
                    // Weapon 10 sets the flag without a roll; its counterattack chance is rolled
                    // separately in BeAttack.
                    this._weaponSkillTrigger = true;
                    break;
                case 12:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 80;
                    break;
                // Weapons 13 and 14 share the 40% threshold, while 9, 12 and 15 share the 20% one.
                case 13:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 60;
                    break;
                case 14:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 60;
                    break;
                case 15:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 80;
                    break;
                case 16:
                    this._weaponSkillTrigger = Random.Range(0, 100) >= 75;
                    break;
            }

            // The base attack starts only after the flag or counter has been updated for this
            // attack.
            base.Attack();
        }

        /// <summary>
        /// Chooses the weapon routine for _weaponId; weapon 8 uses the base attack unchanged, and
        /// an id outside 1 to 17 does nothing.
        /// </summary>
        public override void OnAttack()
        {
            switch (this._weaponId)
            {
                case 1:
                    this._WeaponAttack_1_new();
                    break;
                case 2:
                    this._WeaponAttack_2_new();
                    break;
                case 3:
                    this._WeaponAttack_3_new();
                    break;
                case 4:
                    this._WeaponAttack_4_new();
                    break;
                case 5:
                    this._WeaponAttack_5_new();
                    break;
                case 6:
                    this._WeaponAttack_6_new();
                    break;
                case 7:
                    this._WeaponAttack_7_new();
                    break;
                case 8:
                    base.OnAttack();
                    break;
                case 9:
                    this._WeaponAttack_9_new();
                    break;
                case 10:
                    this._WeaponAttack_10_new();
                    break;
                case 11:
                    this._WeaponAttack_11_new();
                    break;
                case 12:
                    this._WeaponAttack_12_new();
                    break;
                case 13:
                    this._WeaponAttack_13_new();
                    break;
                case 14:
                    this._WeaponAttack_14_new();
                    break;
                case 15:
                    this._WeaponAttack_15_new();
                    break;
                case 16:
                    this._WeaponAttack_16_new();
                    break;
                case 17:
                    this._WeaponAttack_17_new();
                    break;
            }
        }

        public override string GetBulletName()
        {
            return base.GetBulletName();
        }

        /// <summary>
        /// Fires a bullet at the current enemies through the view; the callback receives the
        /// soldiers that were hit and damages each one that can still be attacked. With no current
        /// enemies nothing is fired.
        /// </summary>
        public override void OnShoot()
        {
            if (CurEnmeys.Count > 0)
            {
                View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
                {
                    for (var i = 0; i < bs.Count; i++)
                    {
                        var s1 = bs[i];
                        if (s1.CanBeAttack() == false)
                        {
                            continue;
                        }

                        // The hit point passed is each soldier's TopPoint, whereas the melee
                        // routines below use BodyPoint.
                        s1.BeAttack(this, s1.View.TopPoint.position);
                        // A soldier dropped to zero blood or below is killed and removed from
                        // CurEnmeys, so the list no longer offers it as a target.
                        if (s1.Model.CurBlood <= 0)
                        {
                            s1.BeKilled();
                            CurEnmeys.Remove(s1);
                        }
                    }
                });
            }
        }


        #region 武器一，新手刀：有概率对目标造成高额伤害

        /// <summary>
        /// 武器1
        /// </summary>
        private void _WeaponAttack_1_new()
        {
            // Weapon 1: strikes the front enemy; when the 10% roll in Attack passed, the damage is
            // 3.5 times CurHit rounded up, passed as an absolute value rather than a percent.
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                // A missing or unattackable front enemy ends the attack with no damage and no
                // effect.
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                var curHit = Model.CurHit;
                if (_weaponSkillTrigger)
                {
                    // E.g. CurHit 15 gives 52.5, rounded up to 53; without the roll the plain
                    // CurHit is dealt.
                    curHit = Mathf.CeilToInt(Model.CurHit * 3.5f);
                }

                s1.BeAttackByValue(this, s1.View.BodyPoint.position, curHit);
                
                
                // The effect sits at the target's body x and top y, 0.001 lower on z than the
                // target, and it plays on every hit, boosted or not.
                s1.View.TriggerEffect("HeroWeapon_1",
                    "JN1",
                    FightManager.Instance.UpEffectCont).transform.position = new Vector3(s1.View.BodyPoint.position.x, s1.View.TopPoint.position.y, s1.View.transform.position.z - 0.001f);
                
                
                
                
                // Removing the killed target from CurEnmeys lets the next attack take a new front
                // enemy.
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
            }
        }

        #endregion

        #region 武器2

        /// <summary>
        /// 武器2
        /// </summary>
        private void _WeaponAttack_2()
        {
            if (this._weaponSkillTrigger)
            {
                var otherSoliderPool = SoliderCtrl.OtherSoliderPool;

                //技能触发时计算范围内敌人
                var checkPoint = View.transform.position +
                                 new Vector3(this.View.transform.localScale.z > 0f
                                                 ? this.Model.HitDistance
                                                 : -this.Model.HitDistance,
                                             0, 0);
                for (var i = 0; i < otherSoliderPool.Count; i++)
                {
                    var s1 = otherSoliderPool[i];
                    if (s1 != null && s1.CanBeAttack() && Math.Abs(checkPoint.x - View.transform.position.x) <= 1.5f)
                    {
                        s1.BeAttack(this, s1.View.BodyPoint.position);
                        if (s1.Model.CurBlood <= 0)
                        {
                            s1.BeKilled();
                            CurEnmeys.Remove(s1);
                            i--;
                        }
                    }
                }
            }
            else
            {
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    if (s1 == null || s1.CanBeAttack() == false)
                        return;

                    s1.BeAttack(this, s1.View.BodyPoint.position);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }
            }
        }

        #endregion

        #region 武器二，治疗术：每次攻击时回复攻击力10％的生命值

        /// <summary>
        /// 武器2
        /// </summary>
        private void _WeaponAttack_2_new()
        {
            // Weapon 2: strikes the front enemy, then heals this soldier by 10% of CurHit rounded
            // up.
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                {
                    // Returning here also skips the heal, while an empty CurEnmeys goes straight
                    // to the heal.
                    return;
                }

                s1.BeAttack(this, s1.View.BodyPoint.position);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
            }

            // E.g. CurHit 25 gives 2.5, which is rounded up to a heal of 3.
            BeCure(Mathf.CeilToInt(Model.CurHit * 0.1f), View.BodyPoint.position);
        }

        #endregion

        #region 武器4

        /// <summary>
        /// 武器4
        /// </summary>
        private void _WeaponAttack_4()
        {
            this._attackCount++;
            this._attackCount %= 10;
            if (this._attackCount == 0)
            {
                base.OnShoot();
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    if (s1.SoldierType != ESoldierType.Boss)
                    {
                        //眩晕
                        s1.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.Giddy, 3 }, false);
                    }
                }
            }
        }

        #endregion

        #region 武器5，追踪导弹

        /// <summary>
        /// 武器5
        /// </summary>
        private void _WeaponAttack_5()
        {
            this._attackCount++;
            this._attackCount %= 7;
            if (this._attackCount == 0)
            {
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    View.OnShoot(this, CurEnmeys, GetBulletName(), (s, bs) =>
                    {
                        //计算左右范围敌人，加100%伤害
                        for (var i1 = 0; i1 < SoliderCtrl.OtherSoliderPool.Count; i1++)
                        {
                            var s2 = SoliderCtrl.OtherSoliderPool[i1];
                            if (s2.CanBeAttack() == false)
                            {
                                continue;
                            }

                            if (Mathf.Abs(View.transform.position.x - s2.View.transform.position.x) <= 1.5f &&
                                Mathf.Abs(View.transform.position.y - s2.View.transform.position.y) <= 1f)
                            {
                                s2.BeAttack(this, s2.View.TopPoint.position, 200);
                                if (s2.Model.CurBlood <= 0)
                                {
                                    s2.BeKilled();
                                    CurEnmeys.Remove(s2);
                                    i1--;
                                }
                            }
                        }
                    });
                }
            }
            else
            {
                base.OnShoot();
            }
        }

        #endregion

        #region 武器6

        /// <summary>
        /// 武器6
        /// </summary>
        private void _WeaponAttack_6()
        {
            if (this._weaponSkillTrigger)
            {
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    if (s1 == null || s1.CanBeAttack() == false)
                        return;

                    s1.BeAttack(this, s1.View.BodyPoint.position);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }

                    s1.BeAttack(this,
                        s1.View.BodyPoint.position +
                        new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0), 500);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }
            }
            else
            {
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    if (s1 == null || s1.CanBeAttack() == false)
                        return;

                    s1.BeAttack(this, s1.View.BodyPoint.position);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }
            }
        }

        #endregion

        #region 武器17，灼烧

        /// <summary>
        /// 武器17
        /// </summary>
        private void _WeaponAttack_17_new()
        {
            // Weapon 17: strikes the front enemy and applies buff 400107 to it through the
            // target's own SkillCtrl, with this soldier as the source.
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                s1.BeAttack(this, s1.View.BodyPoint.position);

                // The buff is applied before the death check, so it is applied even when this hit
                // was lethal.
                s1.SkillCtrl.FireBuff(400107, s1, this);

                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
            }
        }

        #endregion

        #region 武器3

        /// <summary>
        /// 概率落空一次攻击，下一次攻击造成3倍伤害
        /// </summary>
        private void _WeaponAttack_3_new()
        {
            // Weapon 3 uses _attackCount as a three-step cycle: at 0 it attacks normally, at 1 it
            // misses with no damage, and at 2 it hits for 300% and returns to 0. From 0, a roll of
            // 75 or more (25%) moves the count to 1, and this same call then carries out the miss
            // step.
            if (Random.Range(0, 100) >= 75 && _attackCount == 0)
            {
                _attackCount++;
            }

            // The miss step needs an enemy to show its effect on; with no enemies the count stays
            // at 1 and a later call retries the miss.
            if (_attackCount == 1 && CurEnmeys.Count > 0)
            {
                var target = CurEnmeys[0];
                target.View.TriggerEffect("HeroWeapon_3",
                        "JN3_lose",
                        FightManager.Instance.UpEffectCont)
                    .transform.position = 
                    new Vector3(target.View.BodyPoint.position.x , 
                        target.View.TopPoint.position.y,
                        target.View.transform.position.z - 0.001f );
                // No damage is dealt on this step; advancing the count makes the next attack the
                // boosted one.
                _attackCount++;
            }
            else if (_attackCount == 2)
            {
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    // Returning here skips the reset below, so the count stays at 2 and the
                    // boosted hit waits for a valid front enemy.
                    if (s1 == null || s1.CanBeAttack() == false)
                        return;

                    s1.View.TriggerEffect("HeroWeapon_3_1",
                            "JN3_win",
                            FightManager.Instance.UpEffectCont)
                        .transform.position = 
                        new Vector3(s1.View.BodyPoint.position.x , 
                            s1.View.TopPoint.position.y, 
                            s1.View.transform.position.z - 0.001f);
                    
                    // 300 is the attack percent, three times the default of 100.
                    s1.BeAttack(this, s1.View.BodyPoint.position, 300);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }

                // The count resets here even when CurEnmeys was empty, in which case the cycle
                // restarts without the 300% hit landing.
                _attackCount = 0;
            }
            else
            {
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    if (s1 == null || s1.CanBeAttack() == false)
                        return;

                    s1.BeAttack(this, s1.View.BodyPoint.position);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }
            }
        }

        #endregion

        #region 武器4，概率伤害低，概率伤害高

        /// <summary>
        /// 随机造成20％到300％的伤害
        /// </summary>
        private void _WeaponAttack_4_new()
        {
            // Weapon 4: strikes the front enemy with a random attack percent and shows an effect
            // for very weak or very strong rolls.
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                // The integer Random.Range excludes its upper bound, so the percent runs from 20
                // to 299, where 100 equals the default percent.
                var attackPrecent = UnityEngine.Random.Range(20, 300);
                // Values up to 60 show the weak-hit effect, values from 200 show the strong-hit
                // effect, and values in between show none; e.g. 250 deals 250% with the strong
                // effect.
                if (attackPrecent <= 60)
                {
                    s1.View.TriggerEffect("HeroWeapon_4_1",
                        "JN4_lose",
                        FightManager.Instance.UpEffectCont).transform.position = new Vector3(s1.View.BodyPoint.position.x, s1.View.TopPoint.position.y, s1.View.transform.position.z - 0.001f);
                }
                else if (attackPrecent >= 200)
                {
                    s1.View.TriggerEffect("HeroWeapon_4_2",
                        "JN4_win",
                        FightManager.Instance.UpEffectCont).transform.position = new Vector3(s1.View.BodyPoint.position.x, s1.View.TopPoint.position.y, s1.View.transform.position.z - 0.001f);
                    
                }

                s1.BeAttack(this, s1.View.BodyPoint.position, attackPrecent);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
            }
        }

        #endregion

        #region 武器5，每两次攻击对目标周围敌人造成范围伤害

        /// <summary>
        /// 武器5
        /// </summary>
        private void _WeaponAttack_5_new()
        {
            //计算目标周围敌人，造成500%伤害
            if (_attackCount == 0)
            {
                // Weapon 5 on its strike turn: plays the effect at the front enemy, then hits
                // every attackable soldier in OtherSoliderPool within 1.5 of it on both x and y,
                // the front enemy included.
                if (CurEnmeys.Count > 0)
                {
                    var s1 = CurEnmeys[0];
                    s1.View.TriggerEffect("HeroWeapon_5",
                            "JN5",
                            FightManager.Instance.UpEffectCont).transform.position = 
                        new Vector3(s1.View.BodyPoint.position.x , s1.View.transform.position.y , s1.View.transform.position.z - 0.001f);
                    
                    // The pool is scanned instead of CurEnmeys, so soldiers absent from the
                    // current enemy list can also be hit.
                    for (int i1 = 0; i1 < SoliderCtrl.OtherSoliderPool.Count; i1++)
                    {
                        var s2 = SoliderCtrl.OtherSoliderPool[i1];
                        if (s2.CanBeAttack() == false)
                        {
                            continue;
                        }

                        if (Mathf.Abs(s1.View.transform.position.x - s2.View.transform.position.x) <= 1.5f &&
                            Mathf.Abs(s1.View.transform.position.y - s2.View.transform.position.y) <= 1.5f)
                        {
                            // 500 is the attack percent, five times a normal hit, for every
                            // soldier in the box.
                            s2.BeAttack(this, s2.View.TopPoint.position, 500);
                            if (s2.Model.CurBlood <= 0)
                            {
                                s2.BeKilled();
                                CurEnmeys.Remove(s2);
                                // Stepping the index back keeps the next entry from being skipped
                                // if the kill removes this soldier from the pool.
                                i1--;
                            }
                        }
                    }
                }
            }
            else
            {
                // Turns where the count is 1 use the base attack instead.
                base.OnAttack();
            }
        }

        #endregion

        #region 武器6，穿透攻击面前的敌人

        /// <summary>
        /// 武器6
        /// </summary>
        private void _WeaponAttack_6_new()
        {
            //穿透攻击面前的敌人
            if (CurEnmeys.Count > 0)
            {
                // Weapon 6: strikes the front enemy, then pierces to other soldiers lined up past
                // it.
                var s1 = CurEnmeys[0];
                if (s1 != null && s1.CanBeAttack())
                {
                    s1.BeAttack(this, s1.View.BodyPoint.position);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }

                // The sweep also runs when the front enemy was skipped or has just been killed;
                // its position still anchors the line.
                for (var i1 = 0; i1 < SoliderCtrl.OtherSoliderPool.Count; i1++)
                {
                    var s2 = SoliderCtrl.OtherSoliderPool[i1];
                    // Positive localScale.x on this soldier's view selects soldiers at or beyond
                    // the target's x, otherwise at or before it; each must lie within 1.5 on y and
                    // within HitDistance on x of the target, e.g. a target at x 3 with HitDistance
                    // 5 covers x 3 to 8.
                    if (View.transform.localScale.x > 0f)
                    {
                        if (s2 != s1 && s2.View.transform.position.x >= s1.View.transform.position.x &&
                            Mathf.Abs(s2.View.transform.position.y - s1.View.transform.position.y) <= 1.5f &&
                            (s2.View.transform.position.x - s1.View.transform.position.x) <= this.Model.HitDistance && s2 != null && s2.CanBeAttack())
                        {
                            s2.BeAttack(this, s2.View.BodyPoint.position);
                            if (s2.Model.CurBlood <= 0)
                            {
                                s2.BeKilled();
                                CurEnmeys.Remove(s2);
                                i1--;
                            }
                        }
                    }
                    else
                    {
                        if (s2 != s1 && s2.View.transform.position.x <= s1.View.transform.position.x &&
                            Mathf.Abs(s2.View.transform.position.y - s1.View.transform.position.y) <= 1.5f &&
                            (s1.View.transform.position.x - s2.View.transform.position.x) <= this.Model.HitDistance && s2 != null && s2.CanBeAttack())
                        {
                            s2.BeAttack(this, s2.View.BodyPoint.position);
                            if (s2.Model.CurBlood <= 0)
                            {
                                s2.BeKilled();
                                CurEnmeys.Remove(s2);
                                i1--;
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 武器7，震击波，

        /// <summary>
        /// 武器7
        /// </summary>
        private void _WeaponAttack_7_new()
        {
            if (CurEnmeys.Count > 0)
            {
                // Weapon 7: strikes the front enemy; if it survives, a second hit at 20% lands at
                // its body point shifted randomly by up to 0.5 on x and y.
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                s1.BeAttack(this, s1.View.BodyPoint.position);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
                else
                {
                    // The random offset changes only the hit point passed in; the damage percent
                    // stays fixed at 20.
                    s1.BeAttack(this,
                        s1.View.BodyPoint.position +
                        new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f), 0), 20);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }
            }
        }

        #endregion

        #region 新武器9，每次攻击有20％的概率对目标产生1秒的麻痹效果。

        /// <summary>
        /// 每次攻击有20％的概率对目标产生1秒的麻痹效果。
        /// </summary>
        private void _WeaponAttack_9_new()
        {
            // Weapon 9: strikes the front enemy; a surviving non-Boss target is switched to the
            // BeCtrl state with Giddy and 1 when the 20% roll in Attack passed.
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                s1.BeAttack(this, s1.View.BodyPoint.position);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
                else
                {
                    // Boss-type targets get no control state from this routine.
                    if (s1.SoldierType != ESoldierType.Boss)
                    {
                        if (this._weaponSkillTrigger)
                        {
                            //麻痹效果
                            s1.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.Giddy, 1 }, false);
                        }
                    }
                }
            }
        }

        #endregion

        #region 新武器10，受到攻击时有概率立即反击

        /// <summary>
        /// 普通攻击，受到攻击时有概率立即反击
        /// </summary>
        private void _WeaponAttack_10_new()
        {
            // Weapon 10: an ordinary hit; its counterattack is handled in the BeAttack override.
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                s1.BeAttack(this, s1.View.BodyPoint.position);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
            }
        }

        #endregion

        #region 武器11，对同一目标的攻击次数越多伤害越高

        /// <summary>
        /// 武器11
        /// </summary>
        private void _WeaponAttack_11_new()
        {
            // Weapon 11: damage grows with how many times the target reports having been hit by
            // soldier id 4001.
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                var beAttackCount = s1.GetSoliderBeAttackCountBySoliderId(4001);
                // Capping at 10 keeps the percent below between 100 and 150, e.g. 4 earlier hits
                // give 100 + 4 × 5 = 120%.
                beAttackCount = Mathf.Min(10, beAttackCount);

                GameObject effect = null;
                // Any HeroWeapon_11 effect held in this soldier's own EffectDic is returned to the
                // pool and removed before a new one is triggered.
                View.EffectDic.TryGetValue("HeroWeapon_11", out effect);
                if (effect != null)
                {
                    Game.Trunk.PoolMgr.PutObj(effect);
                    View.EffectDic.Remove("HeroWeapon_11");
                }
                // The animation suffix is the count plus one, capped at 10, e.g. 4 earlier hits
                // play number 5.
                s1.View.TriggerEffect("HeroWeapon_11","JN11_maozhua" + Math.Min(10, (beAttackCount + 1)),null,false,true,true).transform.position = 
                    new Vector3(s1.View.BodyPoint.position.x ,
                        s1.View.TopPoint.position.y, 
                        s1.View.transform.position.z - 0.001f);
                
                s1.BeAttack(this, s1.View.BodyPoint.position, 100 + beAttackCount * 5);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }
            }
        }

        #endregion

        #region 武器17，灼烧

        /// <summary>
        /// 武器17
        /// </summary>
        private void _WeaponAttack_17()
        {
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                s1.BeAttack(this, s1.View.BodyPoint.position);
                
                
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }

                if (s1.SoldierType != ESoldierType.Boss)
                {
                    if (this._weaponSkillTrigger)
                    {
                        //眩晕效果
                        s1.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.Giddy, 1 }, false);
                    }
                }
            }
        }

        #endregion

        #region 武器12，直接击飞攻击的敌方单位

        /// <summary>
        /// 武器12
        /// </summary>
        private void _WeaponAttack_12_new()
        {
            //同时对目标周围敌人进行范围伤害打击，按概率击飞目标。

            if (CurEnmeys.Count > 0)
            {
                // Weapon 12: strikes the front enemy, hits other soldiers around it, and on the
                // 20% roll knocks it back.
                var target = CurEnmeys[0];
                // The position is captured before the hit and used as the splash centre below,
                // whatever the hit does to the target.
                var targetPos = target.View.transform.position;
                if (target != null && target.CanBeAttack())
                {
                    //攻击主要目标
                    target.BeAttack(this, target.View.BodyPoint.position);
                    if (target.Model.CurBlood <= 0)
                    {
                        target.BeKilled();
                        CurEnmeys.Remove(target);
                    }
                }

                for (var i = 0; i < SoliderCtrl.OtherSoliderPool.Count; i++)
                {
                    var otherSolider = SoliderCtrl.OtherSoliderPool[i];
                    // The front target is excluded here because it was already struck above.
                    if (otherSolider != null && otherSolider.CanBeAttack() && otherSolider != target)
                    {
                        // Vector2.Distance ignores z, so the splash is a circle of radius 1.5 on x
                        // and y with its edge included.
                        if (Vector2.Distance(otherSolider.View.transform.position, targetPos) <= 1.5f)
                        {
                            otherSolider.BeAttack(this, otherSolider.View.BodyPoint.position);
                            if (otherSolider.Model.CurBlood <= 0)
                            {
                                otherSolider.BeKilled();
                                CurEnmeys.Remove(otherSolider);
                                i--;
                            }
                        }
                    }
                }

                if (this._weaponSkillTrigger)
                {
                    //击飞主要目标，重新搜索2单位内敌人
                    var dir = this.View.transform.position.x < target.View.transform.position.x
                        ? Vector3.right
                        : Vector3.left;
                    target.View.Pathfinding.Knockback(dir, null);
                    // SearchEnemys(2) is called after the knockback so the enemy search runs again
                    // once the front target has moved.
                    this.SearchEnemys(2);
                }
            }
        }

        #endregion

        #region 武器13，概率额外攻击同一行的敌人

        /// <summary>
        /// 武器13
        /// </summary>
        private void _WeaponAttack_13_new()
        {
            //40%概率额外攻击同一行的其他敌人。

            if (CurEnmeys.Count > 0)
            {
                // Weapon 13: strikes the front enemy; on the 40% roll it also hits other soldiers
                // in the same row past it.
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                s1.BeAttack(this, s1.View.BodyPoint.position);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }

                if (this._weaponSkillTrigger)
                {
                    var count = 0;
                    for (var i1 = 0; i1 < SoliderCtrl.OtherSoliderPool.Count; i1++)
                    {
                        var s2 = SoliderCtrl.OtherSoliderPool[i1];
                        // With positive localScale.x, soldiers at or beyond the target's x within
                        // 1 on y are hit and count stops the scan after four extra hits; with zero
                        // or negative scale, those at or before the target's x are hit.
                        if (View.transform.localScale.x > 0f && count < 4)
                        {
                            if (s2 != s1 && s2.View.transform.position.x >= s1.View.transform.position.x &&
                                Mathf.Abs(s2.View.transform.position.y - s1.View.transform.position.y) <= 1f &&
                                s2 != null && s2.CanBeAttack())
                            {
                                count += 1;
                                s2.BeAttack(this, s2.View.BodyPoint.position);
                                if (s2.Model.CurBlood <= 0)
                                {
                                    s2.BeKilled();
                                    CurEnmeys.Remove(s2);
                                    i1--;
                                }
                            }
                        }
                        else if (View.transform.localScale.x <= 0f)
                        {
                            if (s2 != s1 && s2.View.transform.position.x <= s1.View.transform.position.x &&
                                Mathf.Abs(s2.View.transform.position.y - s1.View.transform.position.y) <= 1f &&
                                s2 != null && s2.CanBeAttack())
                            {
                                s2.BeAttack(this, s2.View.BodyPoint.position);
                                if (s2.Model.CurBlood <= 0)
                                {
                                    s2.BeKilled();
                                    CurEnmeys.Remove(s2);
                                    i1--;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 武器14，概率连续攻击

        /// <summary>
        /// 武器14
        /// </summary>
        private void _WeaponAttack_14_new()
        {
            //40%概率连续攻击
            if (CurEnmeys.Count > 0)
            {
                var s1 = CurEnmeys[0];
                if (s1 == null || s1.CanBeAttack() == false)
                    return;

                s1.BeAttack(this, s1.View.BodyPoint.position);
                if (s1.Model.CurBlood <= 0)
                {
                    s1.BeKilled();
                    CurEnmeys.Remove(s1);
                }

                // Weapon 14 on the 40% roll clears IsAttacking and switches back to the Attack
                // state for a further attack, the same two steps BeAttack uses for the weapon 10
                // counterattack.
                if (this._weaponSkillTrigger)
                {
                    //连续攻击一下
                    this.IsAttacking = false;
                    this.StateCtrl.SwitchState(ESoliderState.Attack);
                }
            }
        }

        #endregion

        #region 武器15，概率对目标周围敌人造成伤害

        /// <summary>
        /// 武器15
        /// </summary>
        private void _WeaponAttack_15_new()
        {
            //20%概率对目标周围敌人造成伤害
            if (CurEnmeys.Count > 0)
            {
                // Weapon 15: strikes the front enemy; on the 20% roll it also hits other soldiers
                // strictly closer than 1.5 to the target's position.
                var s1 = CurEnmeys[0];
                // The position is captured before the hit, as in weapon 12, but the distance test
                // below is strict (< 1.5) where weapon 12 uses <= 1.5.
                var s1Pos = s1.View.transform.position;
                if (s1 != null && s1.CanBeAttack())
                {
                    s1.BeAttack(this, s1.View.BodyPoint.position);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }

                if (this._weaponSkillTrigger)
                {
                    //主攻击目标周围1.5单位内敌方目标受到伤害；
                    for (var i = 0; i < SoliderCtrl.OtherSoliderPool.Count; i++)
                    {
                        var otherSolider = SoliderCtrl.OtherSoliderPool[i];
                        // The front target is skipped because it was already struck above.
                        if (s1 != otherSolider && otherSolider != null && otherSolider.CanBeAttack())
                        {
                            if (Vector2.Distance(otherSolider.View.transform.position, s1Pos) < 1.5f)
                            {
                                otherSolider.BeAttack(this, otherSolider.View.BodyPoint.position);
                                if (otherSolider.Model.CurBlood <= 0)
                                {
                                    otherSolider.BeKilled();
                                    CurEnmeys.Remove(otherSolider);
                                    i--;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 武器16，概率对目标前方2单位处周围的敌人造成伤害

        /// <summary>
        /// 武器16
        /// </summary>
        private void _WeaponAttack_16_new()
        {
            //25%概率对目标前方2单位处周围的敌方目标造成伤害

            if (CurEnmeys.Count > 0)
            {
                // Weapon 16: strikes the front enemy; on the 25% roll it also hits other soldiers
                // strictly within 1.5 of a point 2 units along world +x from it.
                var s1 = CurEnmeys[0];
                // E.g. a target at x 4 gives a centre at x 6, so others on its row between x 4.5
                // and 7.5 are hit; the offset is along +x whatever the facing.
                var s1Pos = s1.View.transform.position + new Vector3(2f, 0f, 0f);
                if (s1 != null && s1.CanBeAttack())
                {
                    s1.BeAttack(this, s1.View.BodyPoint.position);
                    if (s1.Model.CurBlood <= 0)
                    {
                        s1.BeKilled();
                        CurEnmeys.Remove(s1);
                    }
                }

                if (this._weaponSkillTrigger)
                {
                    for (var i = 0; i < SoliderCtrl.OtherSoliderPool.Count; i++)
                    {
                        var otherSolider = SoliderCtrl.OtherSoliderPool[i];
                        if (s1 != otherSolider && otherSolider != null && otherSolider.CanBeAttack())
                        {
                            if (Vector2.Distance(otherSolider.View.transform.position, s1Pos) < 1.5f)
                            {
                                otherSolider.BeAttack(this, otherSolider.View.BodyPoint.position);
                                if (otherSolider.Model.CurBlood <= 0)
                                {
                                    otherSolider.BeKilled();
                                    CurEnmeys.Remove(otherSolider);
                                    i--;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 开始受到攻击
        /// </summary>
        /// <param name="solider"></param>
        private void OnBeAttack(SoliderBase solider)
        {
            // Receives the attacker and acts only for weapon 15; a roll of 90 or more (10%) plays
            // a view attack whose middle callback strikes the attacker back at the default
            // percent.
            if (solider == null)
            {
                return;
            }

            if (this._weaponId == 15)
            {
                //概率触发伤害
                if (Random.Range(0, 100) >= 90)
                {
                    if (solider != null && solider.CanBeAttack() && solider.SoliderState != ESoliderState.Death)
                    {
                        this.View.Attack(null, () =>
                        {
                            // The attacker is checked again inside the callback in case it died or
                            // became unattackable before the callback runs.
                            if (solider == null || solider.CanBeAttack() == false)
                            {
                                return;
                            }

                            solider.BeAttack(this, solider.View.BodyPoint.position);
                            if (solider.Model.CurBlood <= 0)
                            {
                                solider.BeKilled();
                                CurEnmeys.Remove(solider);
                            }
                        }, null);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the base damage first; for weapon 10, when there are current enemies, a roll of
        /// 90 or more (10%) clears IsAttacking and switches to the Attack state for an immediate
        /// counterattack.
        /// </summary>
        public override void BeAttack(SoliderBase solider, Vector2 hitPoint, int attackPrecent = 100)
        {
            //受伤时10％概率立即反击
            base.BeAttack(solider, hitPoint, attackPrecent);
            if (this._weaponId == 10)
            {
                if (CurEnmeys.Count > 0)
                {
                    if (Random.Range(0, 100) >= 90)
                    {
                        this.IsAttacking = false;
                        this.StateCtrl.SwitchState(ESoliderState.Attack);
                    }
                }
            }
        }

        /// <summary>
        /// The OnHeroDeath event is raised before base.BeKilled, so its listeners run ahead of the
        /// base death handling.
        /// </summary>
        public override void BeKilled(SoliderBase solider)
        {
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.OnHeroDeath);
            base.BeKilled(solider);
        }
    }
}
