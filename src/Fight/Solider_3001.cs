/*
 * Soldier type that never walks: it attacks while enemies are found and idles otherwise. It marks
 * its first enemy with a bomb effect on each attack, fires a bullet for skills, and ends the fight
 * when killed. ResetBorn restores it with five seconds of invincibility, during which BeAttack
 * ignores every hit.
 */
namespace Fight
{
    using UnityEngine;

    public class Solider_3001:SoliderBase
    {
        bool _isInvincible;
        public Solider_3001(SoliderModel model) : base(model)
        {

        }
        public override void Born(Transform content, Vector3 bornPos, ECampType campType)
        {

            // The pool key joins "Solider" with the id, so SoliderId 3001 gives "Solider3001".
            GameObject go = Game.Trunk.PoolMgr.GetObj("Solider"+this.Model.SoliderId);
            go.transform.SetParent(content);
            go.transform.localPosition = bornPos;
            View = go.GetComponent<SoliderView>();
            SoliderState = ESoliderState.None;
            View.Init(Model, campType,false);
            // Born resets the invincibility flag, so a soldier taken from the pool never keeps it
            // from a ResetBorn.
            StateCtrl.SwitchState(ESoliderState.Idle);

            _isInvincible = false;

        }
        public void ResetBorn()
        {
            // Refills blood, then switches to Idle with true as the third argument. The 5000 ms
            // timer later clears invincibility; until then every hit is ignored.
            Model.CurBlood = Model.CurMaxBlood;
            View.RefreshBlood();
            _isInvincible = true;
            StateCtrl.SwitchState(ESoliderState.Idle,null,true);
            (View as SoliderView_3001).ReBorn();
            Game.Trunk.TimerMgr.DoOnce(5000,()=> {
                _isInvincible = false;
            });
        }
        public override bool IsInvincible()
        {
            return _isInvincible;
        }
        public override void SearchEnemys(float dis = 2)
        {
            base.SearchEnemys(dis);
        }
        public override void Attack()
        {
            base.Attack();
        }
        public override void OnAttack()
        {
            if (CurEnmeys.Count > 0)
            {
                if(CurEnmeys[0]!=null)
                    EffectTool.Ins.Bomb(CurEnmeys[0].View.BodyPoint.position + new Vector3(0, 0, -0.01f), "Bullet_3001Bomb");
            }
           base.OnAttack();
        }
        public override void OnSkillTrigger(Skill skill,System.Collections.Generic.List<SoliderBase> targets)
        {
            var enemys = targets[0];
            
            // Each bullet hit passes its second callback argument to the skill's SkillTrigger.
            View.OnShoot(this,targets, "Bullet_1010Skill", (s,bs) => {
                skill.SkillTrigger(bs);
            });
        }
        public override void BeAttack(SoliderBase solider, Vector2 hitPoint, int attackPrecent = 100)
        {
            // While invincible, no damage, hit view or death check happens.
            if (_isInvincible == true)
            {
                return;
            }
            // Damage is the attacker's CurHit.
            Model.RefreshBlood(solider.Model.CurHit);

            View.BeHit(solider.Model.CurHit, hitPoint,solider);

            if (Model.CurBlood <= 0)
            {
                StateCtrl.SwitchState(ESoliderState.Death);
                // This soldier's death decides the fight: if it is Blue the state becomes Failed,
                // otherwise Win.
                Game.Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshGameState, View.CampType == ECampType.Blue? EFightState.Failed: EFightState.Win);
            }
            
        }
        public override void OnUpdate()
        {
            if (SoliderState == ESoliderState.Death)
            {
                return;
            }
            // Enemies are only searched for when the soldier is not attacking, so the target list
            // is not refreshed during an attack.
            if (SoliderState != ESoliderState.Attack)
            {
                SearchEnemys();
            }

            // Having enemies leads to Attack and having none leads to Idle. A switch happens only
            // on a change, so the current state is not entered again every frame.
            if (CurEnmeys.Count > 0)
            {
                if(SoliderState != ESoliderState.Attack)
                    StateCtrl.SwitchState(ESoliderState.Attack);
            }
            else
            {
                if (SoliderState != ESoliderState.Idle)
                    StateCtrl.SwitchState(ESoliderState.Idle);
            }
            StateCtrl.OnUpdate();
        }
    }
}
