/*
 * Flies a pooled bullet in a straight line from a fire point to a hit point with a linear DOTween
 * move. When the move completes, the bullet goes back to the pool and the caller's callback gets
 * the target and the hit point. The bullet sits beside the target in the hierarchy, is turned to
 * face its flight direction, and takes a travel time of distance divided by speed.
 */
using static Game.Trunk;
using UnityEngine;
using DG.Tweening;
using System;

namespace Fight
{

    public class AttackCtrl : MonoBehaviour
    {
        /// <summary>
        /// 骑兵专用
        /// </summary>
        /// <param name="fire">开枪点</param>
        /// <param name="hit">攻击点</param>
        /// <param name="bulletName">子弹的名字（从资源池取）</param>
        /// <param name="speed">移动的速度</param>
        /// <param name="shooter">谁开的枪</param>
        /// <param name="hitTrigget">打到谁</param>
        /// <param name="callBack">打到之后做什么</param>
        public void Shoot(Vector2 fire, Vector2 hit, string bulletName, float speed, SoliderBase shooter, SoliderBase hitTrigget, Action<SoliderBase, Vector2> callBack)
        {
            //从资源池取出子弹（指定父节点）
            var bulletObj = PoolMgr.GetObj(bulletName);
            // Parenting under the target's parent puts the bullet in the same space as the target
            // view, so the world position set next lines up with it.
            bulletObj.transform.SetParent(hitTrigget.View.transform.parent);
            // The bullet takes a z 0.001 smaller than the target view's.
            bulletObj.transform.position = new Vector3(fire.x, fire.y, hitTrigget.View.transform.position.z - 0.001f);
            // Vector2.Angle is unsigned (0 to 180), so the sign comes from whether the hit lies
            // below the fire point: fire (0,0) and hit (1,-1) give 45, then -45.
            float angle = Vector2.Angle(Vector2.right, hit - fire) * (hit.y < fire.y ? -1 : 1);
            bulletObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
            // With distance 6 and speed 12 the flight takes 0.5 s, and the linear ease keeps that
            // speed constant.
            float time = Vector2.Distance(fire, hit) / speed;
            bulletObj.SetActive(true);
            bulletObj.transform.DOMove(new Vector3(hit.x, hit.y, bulletObj.transform.position.z), time).OnComplete(() =>
            {
                //放回资源池
                PoolMgr.PutObj(bulletObj);
                // The bullet is already back in the pool when the callback runs.
                if (callBack != null)
                {
                    callBack(hitTrigget, hit);
                }
            }).SetEase(Ease.Linear);
        }
    }
}
