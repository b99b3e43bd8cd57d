/*
 * Owns one camp's soldiers in a fight: it builds them by reflection from their model id, keeps
 * them in SelfSoliderPool, ticks them every frame and answers the distance queries behind
 * targeting and camera follow. Each created soldier receives this controller and references to the
 * own and enemy lists, so later adds and removals in those lists are seen by it. OtherSoliderPool
 * is filled from outside and must be assigned before creating soldiers, since each soldier keeps
 * the list it saw at creation. SearchEnemy and SearchEnemyNew choose a soldier's CurEnmeys and
 * MoveTarget by priority, and SoliderBeKilled drops the dead from the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class SoliderCtrl
    {//控制战斗中士兵的主动行为所需的方法
        public List<SoliderBase> SelfSoliderPool { get; private set; }//己方战场上的士兵队列
        Transform Content;//士兵的父节点
        public List<SoliderBase> OtherSoliderPool;//对方战场上的士兵队列
        public Camp OtherCamp;//对方阵营
        public Camp OwnCamp;//己方阵营
        Transform targetTmp;//临时存储摄像机目标
        List<SoliderBase> soliderBaseBuffer;
        public SoliderCtrl(Camp other, Camp own)
        {
            SelfSoliderPool = new List<SoliderBase>();
            // GameObject.Find returns null for a missing path, so this throws unless the scene
            // already has this node.
            Content = GameObject.Find("Fight/FightMoudel/SoliderCont").transform;
            OtherCamp = other;//获取对方阵营
            OwnCamp = own;//获取己方阵营
        }
        public SoliderBase CreateSolider(SoliderModel model)
        {
            // The class comes from the id: SoliderId 3001 resolves Fight.Solider_3001, which needs
            // a constructor taking one SoliderModel. An id with no such type yields a null Type,
            // and CreateInstance throws.
            SoliderBase solider = Activator.CreateInstance(Type.GetType("Fight.Solider_" + model.SoliderId), new object[] { model }) as SoliderBase;
            solider.SoliderCtrl = this;
            solider.Born(Content, OwnCamp.View.GetSoliderBornPos(), OwnCamp.CampType);
            // Id 3001 keeps the scale Born gave it. Other soldiers get x scale 1 for Blue and are
            // mirrored with -1 for any other camp.
            if (model.SoliderId != 3001)
            {
                if (OwnCamp.CampType == ECampType.Blue)
                {
                    solider.View.transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    solider.View.transform.localScale = new Vector3(-1, 1, 1);
                }
            }
            solider.SelfSoliders = SelfSoliderPool;
            solider.OtherSoliders = OtherSoliderPool;
            SelfSoliderPool.Add(solider);
            return solider;
        }
        public SoliderBase CreateSolider(SoliderModel model, Vector3 pos)
        {
            SoliderBase solider = Activator.CreateInstance(Type.GetType("Fight.Solider_" + model.SoliderId), new object[] { model }) as SoliderBase;
            solider.SoliderCtrl = this;
            solider.Born(Content, pos, OwnCamp.CampType);
            solider.SelfSoliders = SelfSoliderPool;
            solider.OtherSoliders = OtherSoliderPool;
            SelfSoliderPool.Add(solider);
            return solider;
        }
        /// <summary>
        /// Not added to SelfSoliderPool, so OnUpdate, the searches and GetCameraTarget skip it,
        /// though it still shares both lists.
        /// </summary>
        public SoliderBase CreateSolider(SoliderModel model, Transform content, Vector3 pos)
        {
            SoliderBase solider = Activator.CreateInstance(Type.GetType("Fight.Solider_" + model.SoliderId), new object[] { model }) as SoliderBase;
            solider.SoliderCtrl = this;
            solider.Born(content, pos, OwnCamp.CampType);
            solider.SelfSoliders = SelfSoliderPool;
            solider.OtherSoliders = OtherSoliderPool;
            return solider;
        }
        #region 调用Solider_Base的相关方法
        public void OnUpdate()
        {
            for (int i = 0; i < SelfSoliderPool.Count; i++)
            {
                SelfSoliderPool[i].OnUpdate();
            }
            // a boss made into the pool (red chapter boss) is updated with it above
            if (OwnCamp.Boss != null && !SelfSoliderPool.Contains(OwnCamp.Boss))
            {
                OwnCamp.Boss.OnUpdate();
            }
        }
        #endregion
        #region 摄像机相关的方法
        //获取离摄像机最近的目标
        public Transform GetCameraTarget(Transform enemyTarget, Transform defaultTarget)
        {
            // Only own soldiers closer than 999 count; an empty pool returns defaultTarget.
            float dis = 999;
            targetTmp = defaultTarget;
            for (int i = 0; i < SelfSoliderPool.Count; i++)
            {
                float tmpDis = SelfSoliderPool[i].View.GetDistance(enemyTarget);
                if (tmpDis < dis)
                {
                    targetTmp = SelfSoliderPool[i].View.transform;
                    dis = tmpDis;
                }
            }
            return targetTmp;
        }
        #endregion
        #region 士兵搜索一个士兵
        public SoliderBase SearchSoliderToSolider(int soliderType, SoliderBase solider, float tarDis = 9999, bool isIncludeSelf = false)
        {
            // Strictly less than: with tarDis 5 and candidates at 3, 6 and 2, the one at 2 wins.
            // One at exactly 5 never qualifies, and null means none did.
            float dis = tarDis;
            float tmpDis = 0;
            SoliderBase soliderTmp = null;
            // Type 0 searches own soldiers and any other value searches the enemies; skipping the
            // caller applies only to the own list.
            soliderBaseBuffer = soliderType == 0 ? SelfSoliderPool : OtherSoliderPool;
            for (int i = 0; i < soliderBaseBuffer.Count; i++)
            {
                if (soliderType == 0 && soliderBaseBuffer[i] == solider && !isIncludeSelf) continue;
                tmpDis = soliderBaseBuffer[i].View.GetDistance(solider.View.transform);
                if (tmpDis < dis)
                {
                    soliderTmp = soliderBaseBuffer[i];
                    dis = tmpDis;
                }
            }
            return soliderTmp;
        }
        #endregion
        #region 士兵搜寻多个士兵
        public List<SoliderBase> SearchSoliderToSoliders(int soliderType, SoliderBase solider, float tarDis = 9999, bool isIncludeSelf = false)
        {
            float dis = tarDis;
            // Every match under tarDis is collected in list order into a fresh list, using the
            // same pool and self rules.
            List<SoliderBase> soliders = new List<SoliderBase>();
            soliderBaseBuffer = soliderType == 0 ? SelfSoliderPool : OtherSoliderPool;
            for (int i = 0; i < soliderBaseBuffer.Count; i++)
            {
                if (soliderType == 0 && soliderBaseBuffer[i] == solider && !isIncludeSelf) continue;
                if (soliderBaseBuffer[i].View.GetDistance(solider.View.transform) < dis)
                {
                    soliders.Add(soliderBaseBuffer[i]);
                }
            }
            return soliders;
        }
        #endregion
        #region 士兵搜寻敌人
        public void SearchEnemy(int soliderType, SoliderBase solider, float attackDis, float attackArea = 0, int attackNum = 1)
        {
            Camp tarCamp = soliderType == 0 ? OwnCamp : OtherCamp;
            // Cleared first, so a call that finds nothing leaves no enemy, while MoveTarget keeps
            // its old value when no candidate at all exists.
            solider.CurEnmeys.Clear();
            if (soliderType == 1)
            {
                SoliderBase tarSolider = null;
                if (tarCamp.Boss != null && solider.View.GetDistance(tarCamp.Boss.View.transform) < attackDis)
                {
                    tarSolider = tarCamp.Boss;
                }
                else
                {
                    // Reached when the boss is absent or out of range. A taunting enemy in range
                    // is forced as target, and with several the last in list order wins, not the
                    // nearest.
                    for (int i = 0; i < OtherSoliderPool.Count; i++)
                    {
                        var tmpSolider = OtherSoliderPool[i];
                        if (tmpSolider.SoliderState == ESoliderState.BeCtrl && (tmpSolider.StateCtrl.CurrentState as SoliderState_BeCtrl).CtrlType == ECtrlType.Taunt &&
                            tmpSolider.SoliderState != ESoliderState.Death && solider.View.GetDistance(tmpSolider.View.transform) < attackDis)
                        {
                            tarSolider = tmpSolider;
                        }
                    }
                }
                if (tarSolider != null)
                {
                    // Blue soldiers aimed at the boss walk toward the camp's Target2 instead of
                    // the boss transform; the boss is still the enemy.
                    if (tarSolider == tarCamp.Boss && solider.View.CampType == ECampType.Blue)
                    {
                        solider.MoveTarget = tarCamp.View.Target2;
                    }
                    else
                    {
                        solider.MoveTarget = tarSolider.View.transform;
                    }
                    solider.CurEnmeys.Add(tarSolider);
                    return;
                }
                // Next comes any living, attackable enemy in range, again the last one in list
                // order.
                for (int i = 0; i < OtherSoliderPool.Count; i++)
                {
                    var tmpSolider = OtherSoliderPool[i];
                    if (tmpSolider.SoliderState != ESoliderState.Death && tmpSolider.CanBeAttack() &&
                        solider.View.GetDistance(tmpSolider.View.transform) < attackDis)
                    {
                        tarSolider = tmpSolider;
                    }
                }
                
                if (tarSolider != null)
                {
                    solider.MoveTarget = tarSolider.View.transform;
                    solider.CurEnmeys.Add(tarSolider);
                    return;
                }

                // Fallback: the nearest enemy sets the move goal and becomes the enemy only within
                // attackDis. This uses <= where the passes above use <, so an enemy at exactly
                // attackDis is first accepted here.
                SoliderBase soldierBaseTmp = SearchSoliderToSolider(soliderType, solider, 9999, false);
                if (soldierBaseTmp != null)
                {
                    solider.MoveTarget = soldierBaseTmp.View.transform;
                    if (solider.View.GetDistance(solider.MoveTarget) <= attackDis)
                    {
                        solider.CurEnmeys.Add(soldierBaseTmp);
                        return;
                    }
                }
                else if (tarCamp.Boss != null)
                {
                    if (solider.View.CampType == ECampType.Red)
                    {
                        solider.MoveTarget = tarCamp.View.Target2;
                        if (solider.View.GetDistance(tarCamp.View.Target2) < attackDis)
                        {
                            solider.CurEnmeys.Add(tarCamp.Boss);
                            return;
                        }
                    }
                    else
                    {
                        solider.MoveTarget = tarCamp.Boss.View.transform;
                        if (solider.View.GetDistance(tarCamp.Boss.View.transform) < attackDis)
                        {
                            solider.CurEnmeys.Add(tarCamp.Boss);
                        }
                    }
                }
            }
            else
            {
                // Type 0 picks the nearest other ally and holds it as the enemy once within
                // attackDis.
                var tarSolider = SearchSoliderToSolider(soliderType, solider);
                if (tarSolider != null)
                {
                    solider.MoveTarget = tarSolider.View.transform;
                    if (solider.View.GetDistance(solider.MoveTarget) <= attackDis)
                    {
                        solider.CurEnmeys.Add(tarSolider);
                    }
                }
            }
        }

        public void SearchEnemyNew(SoliderBase solider, float attackDis)
        {
            // Each previous target is released with UnBeAim before the list is cleared, pairing
            // with the BeAim call below.
            for (int i = 0; i < solider.CurEnmeys.Count; i++)
            {
                solider.CurEnmeys[i].UnBeAim(solider);
            } 
            solider.CurEnmeys.Clear();
            SoliderBase tarSolider = null;
            #region 对筐

            for (int i = 0; i < OtherSoliderPool.Count; i++)
            {
                var tmpSolider = OtherSoliderPool[i];
                if (tmpSolider.SoliderState == ESoliderState.BeCtrl && (tmpSolider.StateCtrl.CurrentState as SoliderState_BeCtrl).CtrlType == ECtrlType.Taunt &&
                    tmpSolider.SoliderState != ESoliderState.Death && solider.View.GetDistance(tmpSolider.View.transform) < attackDis)
                {
                    tarSolider = tmpSolider;
                    
                }
            }
            // Only Blue soldiers take the boss here, after no taunter was found; Red ones reach it
            // through Target2 further down.
            if (tarSolider == null && OtherCamp.Boss != null && solider.CampType == ECampType.Blue && solider.View.GetDistance(OtherCamp.Boss.View.transform) < attackDis) 
            {
                tarSolider = OtherCamp.Boss;
            }
            if (tarSolider == null)
            {
                // Nearest enemy strictly inside attackDis: with attackDis 3 and enemies at 4, 2.5
                // and 1, the one at 1 is chosen.
                var tarDis = attackDis;
                float tmpDis = 0;
                for (int i = 0; i < OtherSoliderPool.Count; i++)
                {
                    tmpDis = OtherSoliderPool[i].View.GetDistance(solider.View.transform);
                    if (tmpDis < tarDis)
                    {
                        tarSolider = OtherSoliderPool[i];
                        tarDis = tmpDis;
                    }
                }
            }
            if (tarSolider != null)
            {
                tarSolider.BeAim(solider);
                solider.CurEnmeys.Add(tarSolider);
                solider.MoveTarget = tarSolider.View.transform;
                return;
            }
            #endregion

            #region 顶塔
            // Any enemy found here is at least attackDis away, or it would have been taken above.
            // It only becomes MoveTarget, and CurEnmeys stays empty.
            float dis = 999;
            float tmpDis1 = 0;
            for (int i = 0; i < OtherSoliderPool.Count; i++)
            {
                tmpDis1 = OtherSoliderPool[i].View.GetDistance(solider.View.transform);
                if (tmpDis1 < dis)
                {
                    tarSolider = OtherSoliderPool[i];
                    dis = tmpDis1;
                }
            }
            if (tarSolider != null)
            {
                solider.MoveTarget = tarSolider.View.transform;
                return;
            }
            // Reached only when no enemy is within 999; the boss is added without a BeAim call.
            if (OtherCamp.Boss != null)
            {
                if (solider.CampType == ECampType.Red)
                {
                    solider.MoveTarget = OtherCamp.View.Target2;
                    if (solider.View.GetDistance(OtherCamp.View.Target2) < attackDis)
                    {
                        solider.CurEnmeys.Add(OtherCamp.Boss);
                        return;
                    }
                }
                else
                {
                    solider.MoveTarget = OtherCamp.Boss.View.transform;
                    if (solider.View.GetDistance(OtherCamp.Boss.View.transform) < attackDis)
                    {
                        solider.CurEnmeys.Add(OtherCamp.Boss);
                    }
                }
            }
            #endregion
        }
        #endregion
        #region 士兵死亡后的操作
        public void SoliderBeKilled(SoliderBase solider)
        {
            // A soldier not in the list is ignored; once removed, it is no longer updated or found
            // by the searches here.
            SelfSoliderPool.Remove(solider);
        }
        #endregion
    }
}
