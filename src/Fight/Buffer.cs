/*
 * Timed status effects on a soldier. Each subclass changes a value on its owner's Model in its
 * constructor, keeps the old value in beforeBuffValue and writes it back in BuffRemove;
 * Buff_400107 instead starts a repeating damage timer and stops it when removed. The holder of a
 * buff calls OnUpdate each frame. OnUpdate counts time up to durationTime or stops early when
 * BuffDone is set, then invokes completeCallBack with bufferId and marks the buff done. OnUpdate
 * never undoes the change; only BuffRemove restores the owner's value.
 */
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class Buff
    {
        /// <summary>
        /// Snapshot of the owner's value taken by a subclass constructor before it changes it, and
        /// written back by that subclass's BuffRemove; Buff itself leaves it at 0.
        /// </summary>
        protected int beforeBuffValue = 0;
        public int bufferId;
        public int[] bufferValues;
        protected SoliderBase Owner;
        public bool BuffDone = false;
        /// <summary>
        /// Receives bufferId when OnUpdate finds the duration used up or BuffDone already set.
        /// </summary>
        public Action<int> completeCallBack;
        /// <summary>
        /// Seconds, compared with the sum of Time.deltaTime. Buff's own constructors leave it at 0,
        /// so a buff whose subclass does not set it completes on its first OnUpdate.
        /// </summary>
        protected float durationTime;
        float TimeCounter = 0;
        public global::Buff buff = null;//自身引用
        protected SoliderBase Firer;
        protected int bufferValue;
        public Buff(int bufferId, SoliderBase Owner, SoliderBase Firer = null)
        {
            this.bufferId = bufferId;
            this.Owner = Owner;
            this.Firer = Firer;
            this.TimeCounter = 0;
            this.BuffDone = false;
        }
        /// <summary>
        /// This overload takes a numeric value from the caller instead of a firer, so Firer stays
        /// null for buffs built this way.
        /// </summary>
        public Buff(int bufferId, SoliderBase Owner, int bufferValue)
        {
            this.bufferId = bufferId;
            this.Owner = Owner;
            this.bufferValue = bufferValue;

            this.TimeCounter = 0;
            this.BuffDone = false;
        }
        // Update is called once per frame
        public virtual void OnUpdate()
        {
            // Either reaching durationTime or a subclass setting BuffDone, as the shield does,
            // sends the call to the completion branch.
            if (TimeCounter < durationTime && !BuffDone)
            {
                TimeCounter += Time.deltaTime;
            }
            else
            {
                if (completeCallBack != null) completeCallBack.Invoke(bufferId);
                BuffDone = true;
            }


        }
        /// <summary>
        /// Both value getters return 0 here, and none of the subclasses below override them.
        /// </summary>
        public virtual int GetBuffValue()
        {
            return 0;
        }
        public virtual int BuffValue()
        {
            return 0;
        }
        public virtual void BuffRemove()
        {
        }
    }
    //减速
    public class Buff_1001 : Buff
    {
        public Buff_1001(int bufferId, SoliderBase solider, SoliderBase firer) : base(bufferId, solider, firer)
        {
            // Scaling by 1/1.75 turns, for example, a hit speed of 350 into 200. The int cast
            // truncates any fraction.
            beforeBuffValue = solider.Model.CurHitSpeed;
            solider.Model.CurHitSpeed = (int)(solider.Model.CurHitSpeed * (1 / 1.75f));

            // The duration is read from the skill of the soldier carrying the buff, not from the
            // firer.
            this.durationTime = solider.SkillCtrl.CurrentSkill.Model.SkillCurrentValue;

        }
        public override void BuffRemove()
        {
            // Writes back the snapshot, so any other change made to CurHitSpeed while the buff was
            // active is lost.
            Owner.Model.CurHitSpeed = beforeBuffValue;
            base.BuffRemove();
        }
    }
    //护盾
    public class Buff_1002 : Buff
    {
        public Buff_1002(int bufferId, SoliderBase solider, SoliderBase firer) : base(bufferId, solider, firer)
        {
            beforeBuffValue = solider.Model.ShieldValue;
            // The shield is a percentage of the firer's hit. For example, CurHit 150 and
            // SkillValue 30 give ceil(150 * 0.30) = 45.
            solider.Model.ShieldValue = Mathf.CeilToInt(firer.Model.CurHit * (firer.SkillCtrl.SkillValue / 100f));
            // With 9999 seconds the timer rarely ends this buff. OnUpdate ends it once the shield
            // is used up.
            this.durationTime = 9999;
        }
        public Buff_1002(int bufferId, SoliderBase solider, int bufferValue) : base(bufferId, solider, bufferValue)
        {
            beforeBuffValue = solider.Model.ShieldValue;
            // Shield as a percentage of the owner's max blood. For example, CurMaxBlood 1000 and
            // bufferValue 15 give 150.
            solider.Model.ShieldValue = Mathf.CeilToInt(solider.Model.CurMaxBlood * (bufferValue / 100f));
            this.durationTime = 9999;
        }
        public override void OnUpdate()
        {
            // BuffDone is set before base.OnUpdate runs, so the base call completes the buff in
            // the same frame the shield reaches zero.
            if (Owner.Model.ShieldValue <= 0)
            {
                this.BuffDone = true;
            }
            base.OnUpdate();
        }
        public override void BuffRemove()
        {
            // Removal puts back the shield value from before the buff and discards whatever shield
            // is left.
            Owner.Model.ShieldValue = beforeBuffValue;
            base.BuffRemove();
        }
    }
    //攻速降低
    public class Buff_1003 : Buff
    {
        public Buff_1003(int bufferId, SoliderBase solider, SoliderBase firer) : base(bufferId, solider, firer)
        {
            beforeBuffValue = solider.Model.CurHitSpeed;
            // Divides by (value + 100)/100. For example, SkillCurrentValue 50 scales a speed of
            // 300 by 100/150 to 200; a value of 0 leaves it unchanged.
            solider.Model.CurHitSpeed = (int)(solider.Model.CurHitSpeed * (100f / (solider.SkillCtrl.CurrentSkill.Model.SkillCurrentValue + 100f)));

            this.durationTime = 9999;
        }
        public override void BuffRemove()
        {
            Owner.Model.CurHitSpeed = beforeBuffValue;
            base.BuffRemove();
        }
    }
    //减速
    public class Buff_1011 : Buff
    {
        public Buff_1011(int bufferId, SoliderBase solider, SoliderBase firer) : base(bufferId, solider, firer)
        {
            beforeBuffValue = solider.Model.CurHitSpeed;
            solider.Model.CurHitSpeed = (int)(solider.Model.CurHitSpeed * (1 / 1.75f));

            this.durationTime = solider.SkillCtrl.CurrentSkill.Model.SkillCurrentValue;

        }
        public override void BuffRemove()
        {
            Owner.Model.CurHitSpeed = beforeBuffValue;
            base.BuffRemove();
        }
    }
    public class Buff_400107 : Buff
    {
        int _bufferTimerId;
        public Buff_400107(int bufferId, SoliderBase solider, SoliderBase firer) : base(bufferId, solider, firer)
        {
            // The 3-second base duration governs only OnUpdate completion. The damage timer runs
            // on its own until the owner is killed, its view is gone, or BuffRemove clears it.
            this.durationTime = 3;
            int _counter = 1;
            // Each loop tick deals 20 damage from Firer at the owner's top point and shows a
            // numbered effect. A tick does nothing while the owner cannot be attacked or is dead.
            _bufferTimerId = Game.Trunk.TimerMgr.DoLoop(1000, () => {
                if (Owner.View == null) // the fight was left and its soldiers destroyed
                {
                    Game.Trunk.TimerMgr.ClearTimer(_bufferTimerId);
                    return;
                }
                if (!Owner.CanBeAttack())
                {
                    return;
                }
                if (Owner.SoliderState == ESoliderState.Death)
                {
                    return;
                }
                Owner.BeAttack(Firer, Owner.View.TopPoint.position, 20);
                // The clamp limits effect names to JN17_duqi1 through JN17_duqi5, so the fifth and
                // every later tick reuse the fifth effect.
                _counter = Math.Min(_counter, 5);
                Owner.View.TriggerEffect("HeroWeapon_17", string.Format("JN17_duqi{0}", _counter)).transform.position = new Vector3(Owner.View.BodyPoint.position.x, Owner.View.transform.position.y+1, Owner.View.transform.position.z - 0.001f);
                // A tick that drops blood to zero kills the owner and removes it from the firer's
                // enemy list. The kill also clears this timer through OnBeKilled.
                if (Owner.Model.CurBlood <= 0)
                {
                    Owner.BeKilled();
                    Firer.CurEnmeys.Remove(Owner);
                }
                // The counter advances only on ticks that got as far as the attack.
                _counter += 1;
            });
            // BuffRemove unsubscribes this handler, so the kill callback does not keep a reference
            // to a removed buff.
            Owner.BeKilledCallBack += OnBeKilled;
        }
        void OnBeKilled(SoliderBase solider)
        {
            Game.Trunk.TimerMgr.ClearTimer(_bufferTimerId);
        }
        public override void BuffRemove()
        {
            Game.Trunk.TimerMgr.ClearTimer(_bufferTimerId);
            Owner.BeKilledCallBack -= OnBeKilled;
            base.BuffRemove();
        }
    }
}
