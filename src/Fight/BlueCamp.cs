/*
 * Builds and drives the blue camp. In non-Risk fights it adds a guardian soldier under the camp's
 * blood container, with health and attack copied from the shared camp info. Summons pass through a
 * queue: CreateSummon enqueues a model and Summon at once dequeues and spawns it, so each call
 * spawns one unit. In Risk fights each summoned unit gets roguelike shield and speed effects, plus
 * a kill callback that reports failure once the own soldier pool is empty. Two camp skills either
 * hit enemies near the camera centre after a delay or spawn soldiers on a repeating timer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 蓝方阵营类
    /// </summary>
    public class BlueCamp : Camp
    {
        public BlueCamp(CampModel model, CampCtrl campCtrl, ECampType campType) : base(model, campCtrl, campType)
        {
        }

        /// <summary>
        /// 创建对应的小兵
        /// </summary>
        public override void CreateCampSolider()
        {
            // The base setup runs first; the guardian is added only outside Risk fights, so in
            // Risk this method does not assign Boss.
            base.CreateCampSolider();

            //非试玩，英雄战
            if (FightManager.Instance.FightType != EFightType.Risk)
            {
                SoliderModel soliderModel = new SoliderModel(3001, 8);
                // Maximum and current values are both set from the camp info, so the guardian
                // starts at full health and full attack.
                soliderModel.BaseMaxBlood = Singleton<global::CampModel>.Ins.CampInfo.Blood;
                soliderModel.CurBlood = soliderModel.BaseMaxBlood;
                soliderModel.BaseMaxHit = Singleton<global::CampModel>.Ins.CampInfo.Attack;
                soliderModel.CurHit = soliderModel.BaseMaxHit;
                Boss = SoliderCtrl.CreateSolider(soliderModel, View.BloodCont, Vector3.zero);
                // Marked as Camp so it is told apart from summoned units, which Summon marks as
                // ESoldierType.Summon.
                Boss.SoldierType = ESoldierType.Camp;

                Boss.View.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                Boss.View.transform.localPosition = new Vector3(1f, 2.7f, 0f);
            }
        }

        /// <summary>
        /// 创建侍从
        /// </summary>
        public void CreateSummon(int id, int lv)
        {
            SoliderModel soliderModel = new SoliderModel(id,lv);
            if(FightManager.Instance.FightType == EFightType.Risk)
            {
                // Roguelike adjustments are applied before queuing, so Summon spawns the adjusted
                // model.
                soliderModel.RefreshRoguelike();
            }
            SoliderQueue.Enqueue(soliderModel);
            Summon();
        }
        /// <summary>
        /// 召唤
        /// </summary>
        protected override void Summon()
        {
            // Models leave the queue in the order they were enqueued, one per call.
            SoliderModel needData = SoliderQueue.Dequeue();
            var solider = SoliderCtrl.CreateSolider(needData);

            solider.SoldierType = ESoldierType.Summon;
            if(FightManager.Instance.FightType == EFightType.Risk)
            {
                //增加护盾Buff
                if (Game.Trunk.Roguelike.TotalShield > 0)
                {
                    // The shield buff takes the roguelike total shield as its value; the two
                    // callbacks start and end the matching effect on this soldier.
                    solider.SkillCtrl.FireBuff(1002, solider, Game.Trunk.Roguelike.TotalShield, (bufferId) =>
                    {
                        EffectTool.Ins.BuffTrigger(solider, 1002);
                    }, (bufferId) =>
                    {
                        EffectTool.Ins.BuffComplete(solider, 1002);
                    });
                }
                //增加移速Debuff
                if(Game.Trunk.Roguelike.TotalMoveSpeed > 0)
                {
                    // For speed only effect 1101 is triggered on the soldier; unlike the shield,
                    // no buff value is passed.
                    EffectTool.Ins.BuffTrigger(solider, 1101, true);
                }
                //检测侍从对战
                solider.BeKilledCallBack += (s) =>
                {
                    // Runs on each summon's death: when the own pool count is zero or below, the
                    // fight state is set to Failed.
                    if(solider.SoliderCtrl.SelfSoliderPool.Count <= 0)
                    {
                        Game.Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshGameState, EFightState.Failed);
                    }
                };
            }
        }

        public override void OnUpdate(float timer)
        {
            base.OnUpdate(timer);
            // Recomputed on every update from both camps' view targets.
            CameraTarget = SoliderCtrl.GetCameraTarget(CampCtrl.RedCamp.View.Target, CampCtrl.BlueCamp.View.Target);
        }

        public override void CreateCamp(Transform cont)
        {
            // The prefab is placed at the container's origin and its CampView becomes View, which
            // CreateCampSolider reads for BloodCont, so this must run first.
            var go = GameObject.Instantiate(ResCache.Get<GameObject>("Camp_Blue"),cont);
            go.transform.localPosition = Vector3.zero;
            View = go.GetComponent<CampView>();
        }

        #region 技能

        /// <summary>
        /// 单方总体AOE伤害
        /// </summary>
        public void CampSkill_2(CampSkillInfo skillInfo)
        {
            var campSkill = Game.Trunk.ConfigMgr.CampSkillData.CampSkillDic[skillInfo.ID];
            // Skill levels start at 1, so level 1 reads index 0 of the skill table.
            var hitValue = campSkill.skill[skillInfo.Lv - 1];

            //这里选中视角区域中心点
            Vector2 centerPos = Camera.main.transform.position;
            centerPos = new Vector3(centerPos.x, centerPos.y);
            //奥术炸弹 自带300ms延迟
            EffectTool.Ins.BulletBomb("CampSkill_1002Effect", new Vector3(centerPos.x, centerPos.y, centerPos.y), Game.Trunk.FightMgr.UpEffectCont, ECampType.Blue);

            // Damage lands 500 ms later, on enemies in OtherSoliderPool at that moment, measured
            // from the centre captured at cast time; only those strictly closer than 6 units on
            // the XY plane are hit, so one at 5.9 takes hitValue and one at 6 does not.
            Game.Trunk.TimerMgr.DoOnce(500, () =>
            {
                //范围检测
                for (int i = 0; i < SoliderCtrl.OtherSoliderPool.Count; i++)
                {
                    var solider = SoliderCtrl.OtherSoliderPool[i];
                    Vector2 otherPos = solider.View.transform.position;
                    if (Vector2.Distance(centerPos, otherPos) < 6)
                    {
                        SoliderCtrl.OtherSoliderPool[i].BeAttack(hitValue, solider.View.transform.position);
                    }
                }
            });
        }

        /// <summary>
        /// Returns numPositions points evenly spaced in angle around center, each at a Perlin-noise
        /// distance from 0 to maxDistance; for numPositions 4 the angles are 0, 90, 180 and 270
        /// degrees. The same center always gives the same points, and numPositions 0 gives an empty
        /// list.
        /// </summary>
        public List<Vector2> _generatePositionsAroundCenter(Vector2 center, float maxDistance, int numPositions)
        {
            List<Vector2> points = new List<Vector2>();
            float angleStep = 360f / numPositions; // 每个角度的步长

            for (int i = 0; i < numPositions; i++)
            {
                // 计算当前角度（弧度制）
                float angle = i * angleStep * Mathf.Deg2Rad;

                // 使用柏林噪声生成距离变化值，范围在 [0, 1]
                float noiseValue = Mathf.PerlinNoise(center.x + Mathf.Cos(angle), center.y + Mathf.Sin(angle));

                // 将噪声值转换为实际距离变化值，范围在 [0, maxDistance]
                float distanceVariation = maxDistance * noiseValue;

                // 根据角度和距离计算最终坐标
                float x = center.x + distanceVariation * Mathf.Cos(angle);
                float y = center.y + distanceVariation * Mathf.Sin(angle);

                points.Add(new Vector2(x, y));
            }

            return points;
        }

        /// <summary>
        /// 召唤单体士兵技能
        /// </summary>
        /// <param name="skillInfo"></param>
        public int CampSkill_3(CampSkillInfo skillInfo)
        {
            var campSkill = Game.Trunk.ConfigMgr.CampSkillData.CampSkillDic[skillInfo.ID];
            int onTriggerCampSkill_3Timer = -1; int count = 0;
            int totalCount = campSkill.skill[skillInfo.Lv - 1];
            //在战场选定几个区域
            onTriggerCampSkill_3Timer = Game.Trunk.TimerMgr.DoLoop(100, () =>
            {
                // count rises before the check, so the tick that reaches totalCount clears the
                // timer but still summons; with totalCount 3, soldiers appear on ticks 1, 2 and 3.
                if ((++count) >= totalCount)
                {
                    Game.Trunk.TimerMgr.ClearTimer(onTriggerCampSkill_3Timer);
                }
                var model = new SoliderModel(2001, skillInfo.Lv + 5);
                if (Game.Trunk.FightMgr != null)
                {
                    if(Game.Trunk.FightMgr.FightType == EFightType.Risk)
                    {
                        model.RefreshRoguelike();
                    }
                    // Summoned at level Lv + 5, so skill level 2 gives level 7.
                    Game.Trunk.FightMgr.SummonSolider(2001, skillInfo.Lv + 5);
                }
            });
            // The timer id is returned so a caller can clear the loop before it finishes.
            return onTriggerCampSkill_3Timer;
        }
        #endregion
    }
}
