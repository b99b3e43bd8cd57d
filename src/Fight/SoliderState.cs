/*
 * States for a soldier's state machine: each subclass marks the soldier's SoliderState on enter
 * and drives its view or pathfinding from there. Attack fires at a rate taken from the model, and
 * BeCtrl holds a control effect for a duration and then switches back to Idle through a timer.
 * Death unregisters the soldier and fires its kill callbacks once, and Walk steers pathfinding
 * toward the soldier's move target each update. Attack and BeCtrl count time with Time.deltaTime
 * in OnUpdate.
 */
using UnityEngine;

namespace Fight
{
    public class SoliderState
    {
        /// <summary>
        /// The owner soldier. It must be set before any hook runs, because every subclass reads it.
        /// </summary>
        public SoliderBase Solider;
        public virtual void OnEnter(object[] objs = null) { }
        public virtual void OnExit() { }
        public virtual void OnUpdate()
        {

        }
    }

    public class SoliderState_Attack:SoliderState
    {
        float TimeCounter;
        /// <summary>
        /// CurHitSpeed is in milliseconds, so 800 gives an interval of 0.8 seconds.
        /// </summary>
        public float Interval
        {
            get
            {
                return Solider.Model.CurHitSpeed / 1000.0f;
            }
        }
        public override void OnEnter(object[] objs = null)
        {
            Solider.SoliderState = ESoliderState.Attack;
            TimeCounter = 0;
        }
        public override void OnExit()
        {
            base.OnExit();
        }
        /// <summary>
        /// The first update after entering attacks at once, because TimeCounter is 0. With an
        /// interval of 0.8 and frames of 0.3 seconds, the counter goes 0.3, 0.6, 0.9, then resets
        /// to 0 and attacks in that same frame, so the real spacing rounds up to whole frames.
        /// </summary>
        public override void OnUpdate()
        {
            if (TimeCounter >= Interval)
            {
                TimeCounter = 0;
            }
            if (TimeCounter <= 0)
            {
                Solider.Attack();
                
            }
            TimeCounter += Time.deltaTime;
        }
    }

    public class SoliderState_BeCtrl:SoliderState
    {
        public ECtrlType CtrlType { get; private set; }

        float Duration;
        bool _showBuff;
        float TimeCounter;
        int timer = -1;
        /// <summary>
        /// objs[0] is the control type, given as the enum value or its name, since it goes through
        /// ToString. objs[1] is the duration in seconds, except for KnockBack, where it must be a
        /// boxed Vector3 direction.
        /// </summary>
        public override void OnEnter(object[] objs = null)
        {
            Solider.SoliderState = ESoliderState.BeCtrl;
            CtrlType =(ECtrlType) System.Enum.Parse(typeof(ECtrlType),objs[0].ToString());
            // Clears any timer left by an earlier control, so only the newest end time switches
            // back to Idle.
            Game.Trunk.TimerMgr.ClearTimer(timer);
            switch (CtrlType)
            {
                case ECtrlType.Giddy:                    
                    Solider.View.InCtrl();
                    _enterGiddy(objs);
                    break;
                case ECtrlType.Palsy:                    
                    Solider.View.InCtrl();
                    _enterPalsy(objs);
                    break;
                case ECtrlType.Taunt:                   
                    _enterTaunt(objs);
                    break;
                case ECtrlType.KnockBack:
                    Solider.View.InCtrl();
                    _enterKnockBack(objs);                    
                    break;
                case ECtrlType.Invincible:
                    _enterInvincible(objs);
                    break;
            }
            // Death clears BeKilledCallBack after firing it, so the handler is added again on
            // every entry. Removing it first prevents a double subscription.
            Solider.BeKilledCallBack -= BeKilledCallBack;
            Solider.BeKilledCallBack += BeKilledCallBack;
        }

        void _enterGiddy(object[] objs)
        {
            // Overlapping control keeps the later end. With 3 seconds set and 1 elapsed, 2 remain,
            // so a new 1.5 gives 2 and a new 4 gives 4. TimeCounter only grows in OnUpdate.
            if (this.Duration != 0)
            {
                float timeLeft = Duration - TimeCounter;
                timeLeft = System.Math.Max(timeLeft,0);
                this.Duration = float.Parse(objs[1].ToString());
                this.Duration = System.Math.Max(Duration, timeLeft);
            }
            else
            {
                this.Duration = float.Parse(objs[1].ToString());
            }
            TimeCounter = 0;
            // _showBuff stops effect 1005 from being triggered again while an earlier control
            // still shows it.
            if (_showBuff == false)
            {
                EffectTool.Ins.BuffTrigger(Solider, 1005);
            }
            _showBuff = true;            
            if (Solider.View.Pathfinding != null)
            {
                Solider.View.Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingStop);
            }
            // Duration is in seconds and the timer takes milliseconds. When the timer fires it
            // ends the effect, clears the flag and returns the soldier to Idle.
            this.timer =  Game.Trunk.TimerMgr.DoOnce((int)(Duration * 1000), () =>
            {
                EffectTool.Ins.BuffComplete(Solider,1005);
                _showBuff = false;
                Solider.StateCtrl.SwitchState(ESoliderState.Idle);
            });
        }
        /// <summary>
        /// Follows the same steps as Giddy, including effect 1005 and the InCtrl call.
        /// </summary>
        void _enterPalsy(object[] objs)
        {
            if (this.Duration != 0)
            {
                float timeLeft = Duration - TimeCounter;
                timeLeft = System.Math.Max(timeLeft, 0);
                this.Duration = float.Parse(objs[1].ToString());
                this.Duration = System.Math.Max(Duration, timeLeft);
            }
            else
            {
                this.Duration = float.Parse(objs[1].ToString());
            }
            TimeCounter = 0;
            if (_showBuff == false)
            {
                EffectTool.Ins.BuffTrigger(Solider, 1005);
            }
            _showBuff = true;

            if (Solider.View.Pathfinding != null)
            {
                Solider.View.Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingStop);
            }
            this.timer = Game.Trunk.TimerMgr.DoOnce((int)(Duration * 1000), () =>
            {
                EffectTool.Ins.BuffComplete(Solider, 1005);
                _showBuff = false;
                Solider.StateCtrl.SwitchState(ESoliderState.Idle);
            });
        }
        /// <summary>
        /// Taunt stops movement for the duration but shows no effect and does not call InCtrl.
        /// </summary>
        void _enterTaunt(object[] objs)
        {
            if (this.Duration != 0)
            {
                float timeLeft = Duration - TimeCounter;
                timeLeft = System.Math.Max(timeLeft, 0);
                this.Duration = float.Parse(objs[1].ToString());
                this.Duration = System.Math.Max(Duration, timeLeft);
            }
            else
            {
                this.Duration = float.Parse(objs[1].ToString());
            }
            TimeCounter = 0;
            if (Solider.View.Pathfinding != null)
            {
                Solider.View.Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingStop);
            }
            this.timer = Game.Trunk.TimerMgr.DoOnce((int)(Duration * 1000), () =>
            {
                Solider.StateCtrl.SwitchState(ESoliderState.Idle);
            });
        }
        void _enterKnockBack(object[] objs)
        {
            // The knockback has no timer; it ends when the completion callback of Knockback runs,
            // which stops movement and returns the soldier to Idle. With no pathfinding component,
            // nothing is shown and no return to Idle is set up here.
            var dir = (Vector3)objs[1];
            if (Solider.View.Pathfinding != null)
            {
                if (_showBuff == false)
                {
                    EffectTool.Ins.BuffTrigger(Solider, 1005);
                }
                _showBuff = true;
                Solider.View.Pathfinding.Knockback(dir, () => {
                    EffectTool.Ins.BuffComplete(Solider, 1005);
                    _showBuff = false;
                    Solider.View.Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingStop);
                    Solider.StateCtrl.SwitchState(ESoliderState.Idle);
                });
            }
        }

        /// <summary>
        /// Uses effect 1004 with an extra false argument and makes no InCtrl call. The shared rule
        /// for overlapping durations still applies.
        /// </summary>
        void _enterInvincible(object[] objs)
        {
            if (this.Duration != 0)
            {
                float timeLeft = Duration - TimeCounter;
                timeLeft = System.Math.Max(timeLeft, 0);
                this.Duration = float.Parse(objs[1].ToString());
                this.Duration = System.Math.Max(Duration, timeLeft);
            }
            else
            {
                this.Duration = float.Parse(objs[1].ToString());
            }
            TimeCounter = 0;
            //添加buff
            if (_showBuff == false)
            {
                EffectTool.Ins.BuffTrigger(Solider,1004,false);
            }
            _showBuff = true;
            //暂停
            if (Solider.View.Pathfinding != null)
            {
                Solider.View.Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingStop);
            }
            this.timer = Game.Trunk.TimerMgr.DoOnce((int)(Duration * 1000), () =>
            {
                _showBuff = false;
                EffectTool.Ins.BuffComplete(Solider, 1004);
                Solider.StateCtrl.SwitchState(ESoliderState.Idle);
            });
        }

        /// <summary>
        /// Cancels the pending end timer so it cannot switch a dead soldier back to Idle.
        /// </summary>
        void BeKilledCallBack(SoliderBase solider)
        {
            Game.Trunk.TimerMgr.ClearTimer(timer);
        }
        public override void OnExit()
        {
            // Runs for every control type, including Taunt and Invincible, which never called
            // InCtrl.
            Solider.View.OutCtrl();

            base.OnExit();
        }
        public override void OnUpdate()
        {

            TimeCounter += Time.deltaTime;


        }
    }
    public class SoliderState_Death:SoliderState
    {
        /// <summary>
        /// Unregisters the soldier from its controller. If objs[0] holds the killer, it also drops
        /// the soldier from the killer's other-soldier pool and from its current enemy list, before
        /// the death view plays.
        /// </summary>
        public override void OnEnter(object[] objs = null)
        {
            base.OnEnter(null);
            Solider.SoliderState = ESoliderState.Death;
            Solider.SoliderCtrl.SoliderBeKilled(Solider);            
            if (objs != null && objs.Length > 0)
            {
                if (objs[0] != null)
                {
                    SoliderBase firer = objs[0] as SoliderBase;
                    firer.SoliderCtrl.OtherSoliderPool.Remove(Solider);
                    if (firer != null)
                    {
                        if (firer.CurEnmeys.Count > 0)
                        {
                            firer.CurEnmeys.Remove(Solider);
                        }
                    }                   

                }
            }

            Solider.View.BeKilled();
            // Callbacks fire once and are then cleared, so anything that must hear of a later
            // death has to subscribe again.
            Solider.BeKilledCallBack?.Invoke(Solider);
            Solider.BeKilledCallBack = null;
        }        
    }
    public class SoliderState_HitBack:SoliderState
    {
        public override void OnEnter(object[] objs = null)
        {
            base.OnEnter(null);
            // Only marks the state and shows the idle pose; nothing here moves the soldier.
            Solider.SoliderState = ESoliderState.HitBack;
            Solider.View.Idle();
        }
    }
    public class SoliderState_Idle:SoliderState
    {
        public override void OnEnter(object[] objs = null)
        {
            base.OnEnter(null);
            Solider.SoliderState = ESoliderState.Idle;
            Solider.View.Idle();
        }
        public override void OnExit()
        {
            // Every switch away from Idle calls EnterCrazy on the soldier.
            Solider.EnterCrazy();
            base.OnExit();
        }
    }
    public class SoliderState_Skill:SoliderState
    {
        public override void OnEnter(object[] objs = null)
        {
            // Only marks the state; OnUpdate does nothing here.
            Solider.SoliderState = ESoliderState.Skill;
        }
        public override void OnUpdate()
        {

        }
    }
    public class SoliderState_Walk:SoliderState
    {
        SideScrollerPathfinding Pathfinding;
        public override void OnEnter(object[] objs = null)
        {
            // The component is looked up once and cached. A view without it still gets the walk
            // animation but no pathfinding state.
            if (Pathfinding == null)
                Pathfinding = Solider.View.GetComponent<SideScrollerPathfinding>();
            if (Pathfinding != null)
            {
                Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingForward);
            }
           
            Solider.SoliderState = ESoliderState.Walk;
            Solider.View.Walk();
        }
        public override void OnUpdate()
        {
            base.OnUpdate();
            if (Pathfinding != null)
            {
                // The target is passed on every update, so pathfinding follows a MoveTarget that
                // moves.
                Pathfinding.UpdateTarget(Solider.MoveTarget);
            }
        }
        public override void OnExit()
        {
            // Looked up here as well, in case OnExit runs without OnEnter having cached the
            // component.
            if (Pathfinding == null)
                Pathfinding = Solider.View.GetComponent<SideScrollerPathfinding>();
            if (Pathfinding != null)
            {
                Pathfinding.UpdateState(SideScrollerPathfinding.PathfindingState.MovingStop);
            }
        }
    }
}
