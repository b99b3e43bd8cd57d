/*
 * Plays pooled fight effects through one scene instance exposed as the static Ins. Each method
 * takes an object from Game.Trunk.PoolMgr by name and hands it to an EBomb or EffectUtil
 * component. Bombs go back to the pool from their own completion callback when IsRecycle is set.
 * Buff effects are kept per target in View.BuffDic, so a buff id has at most one live effect on
 * that target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fight
{
    public class EffectTool : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so it is null until this component has woken.
        /// </summary>
        public static EffectTool Ins;
        public List<EBomb> SoliderBombPool = new List<EBomb>();
        public Transform GroundEffectCont;//地面特效父节点
        public Transform UpEffectCont;//地面上的特效父节点
        private void Awake()
        {
            Ins = this;
        }
        public void BulletBomb(string name, Vector3 point, Transform effectCont, ECampType campType, Action completeCallBack = null)
        {
            GameObject bombObj = Game.Trunk.PoolMgr.GetObj(name);
            bombObj.transform.SetParent(effectCont);
            bombObj.transform.position = new Vector3(point.x, point.y, point.z - 0.001f);
            bombObj.transform.localScale = Vector3.one;
            // Z sits 0.001 below the hit point, and Red camp bombs are turned 180 degrees about Y
            // to face the other way from Blue ones.
            bombObj.transform.localRotation = Quaternion.Euler(0, campType == ECampType.Red ? 180 : 0,0);
            EBomb bomb = bombObj.GetComponent<EBomb>();
            bomb.Create(() =>
            {
                // Only recycling bombs return to the pool, but completeCallBack runs either way.
                if (bomb.IsRecycle)
                {
                    SoliderBombPool.Remove(bomb);
                    Game.Trunk.PoolMgr.PutObj(bombObj);
                }
                completeCallBack?.Invoke();
            });
        }
        public void GroundBomb(string name, Vector3 point, SoliderBase trigger)
        {
            // Depth drops 0.001 for each child already under GroundEffectCont, counted before this
            // one is parented. With container z 0 and three children it lands at -0.003, so each
            // new ground effect gets its own depth.
            point = new Vector3(point.x, point.y, GroundEffectCont.position.z - GroundEffectCont.childCount * 0.001f);
            GameObject bombObj = Game.Trunk.PoolMgr.GetObj(name);
            bombObj.transform.SetParent(GroundEffectCont);
            bombObj.transform.position = point;
            bombObj.transform.localScale = Vector3.one;
            EBomb bomb = bombObj.GetComponent<EBomb>();
            bomb.Create(() =>
            {
                if (bomb.IsRecycle)
                {
                    SoliderBombPool.Remove(bomb);
                    Game.Trunk.PoolMgr.PutObj(bombObj);
                }
            });
            // 实时检测一次敌人
            if (bomb.IsHit)
            {
                // Runs right after Create, so a bomb flagged IsHit applies its hit to the trigger
                // soldier within this same call.
                bomb.OnTriggerHit(trigger);
            }
        }
        /// <summary>
        /// 飞行特效
        /// </summary>
        public GameObject Shoot(SoliderBase shooter, SoliderBase beShooter, string bulletName, Action<SoliderBase, List<SoliderBase>> onHitCallBack)
        {
            GameObject bullet = Game.Trunk.PoolMgr.GetObj(bulletName);
            bullet.GetComponent<Game.Util.EffectUtil>().Create(shooter, beShooter, onHitCallBack);
            return bullet;
        }
        /// <summary>
        /// 播地面特效
        /// </summary>
        public void Bomb(Vector3 point, string effectName)
        {
            var effect = Game.Trunk.PoolMgr.GetObj(effectName);
            effect.GetComponent<Game.Util.EffectUtil>().Create(point);
        }
        /// <summary>
        /// 技能脚本
        /// </summary>
        public GameObject Skill(SoliderBase shooter, SoliderBase beShooter, string bulletName, Action<SoliderBase, List<SoliderBase>> onHitCallBack = null)
        {
            // Same pooling and Create call as Shoot; only the hit callback is optional here.
            GameObject bullet = Game.Trunk.PoolMgr.GetObj(bulletName);
            bullet.GetComponent<Game.Util.EffectUtil>().Create(shooter, beShooter, onHitCallBack);
            return bullet;
        }
        #region buff
        /// <summary>
        /// buff播放
        /// (buff强制覆盖同效果 唯一)
        /// </summary>
        public void BuffTrigger(SoliderBase target, int buffid, bool isTop = false)
        {
            //有同buff就回收
            if (target.View.BuffDic.ContainsKey(buffid))
            {
                Game.Trunk.PoolMgr.PutObj(target.View.BuffDic[buffid]);
                target.View.BuffDic.Remove(buffid);
            }
            // The old entry was removed first, so the Add below cannot hit a duplicate key. The
            // effect is created with no shooter and the target as its subject.
            GameObject effect = Game.Trunk.PoolMgr.GetObj(string.Format("Buff_{0}Effect", buffid));
            effect.GetComponent<Game.Util.EffectUtil>().Create(null, target, null);
            target.View.BuffDic.Add(buffid, effect);
            if (isTop)
            {
                // Set after Create, so this overrides Create's placement and puts the effect 0.4
                // units above TopPoint.
                effect.transform.position = target.View.TopPoint.position + new Vector3(0, 0.4f, 0);
            }
        }
        /// <summary>
        /// buff结束回收
        /// </summary>
        public void BuffComplete(SoliderBase target, int buffid)
        {
            //有同buff就回收
            if (target.View.BuffDic.ContainsKey(buffid))
            {
                Game.Trunk.PoolMgr.PutObj(target.View.BuffDic[buffid]);
                target.View.BuffDic.Remove(buffid);
            }
        }
        #endregion
    }
}
