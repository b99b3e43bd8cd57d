/*
 * Moves a pooled projectile from its spawn point toward a fixed hit point, at a speed chosen so
 * the trip takes the given time, optionally after a delay. Each frame it first checks that its
 * target transform still exists and is active, recycling itself if not. Once it is horizontally
 * close to the target, it invokes the completion callback with its position, goes back to the pool
 * and spawns an impact effect.
 */
using Game.Util;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public string BulletBomb;
    public string BulletBombAni;
    public int BombDuration;
    public System.Action<Vector3> completeCallBack;

    private Transform target;

    private int hitValue;
    private float speed;
    private Vector3 hitPoint;
    private float delay;
    private bool isToLeft;
    private float timer;

    public void Create(Transform target, Vector3 hitPoint, float time, System.Action<Vector3> completeCallBack = null, float delay = 0)
    {
        float dis = Vector2.Distance(transform.position, hitPoint);

        // Speed is the 2D distance divided by the travel time; for example, 6 units over 2 seconds
        // gives 3 units per second.
        speed = dis / time;
        this.target = target;
        this.hitPoint = hitPoint;
        this.delay = delay;
        this.completeCallBack = completeCallBack;

        isToLeft = hitPoint.x - transform.position.x < 0;
        timer = 0;
    }

    private void Update()
    {
        if (target == null || !target.gameObject.activeSelf) { Recycle(); return; }
        if (delay > 0)
        {
            if (timer < delay)
            {
                timer += Time.deltaTime;
                return;
            }
        }

        // Arrival is judged only on x, against the live target transform rather than the stored
        // hit point, within 0.3 units.
        if (Mathf.Abs(transform.position.x - target.position.x) <= 0.3f)
        {
            completeCallBack?.Invoke(transform.position);
            Recycle();
            return;
        }

        Vector2 dir = ((Vector2)(hitPoint - transform.position)).normalized;
        Vector3 moveDir = new Vector3(dir.x, dir.y, 0);
        transform.position += moveDir * speed * Time.deltaTime;
    }

    public void Recycle()
    {
        Game.Trunk.PoolMgr.PutObj(gameObject);
        PlayBombEffect();
    }

    private void PlayBombEffect()
    {
        if (string.IsNullOrEmpty(BulletBomb))
            return;
        Transform parent = Game.Trunk.FightMgr.UpEffectCont;

        EffectTool.PlayEffect(BulletBomb, BulletBombAni, EEffectType.Spin, EEffectModel.Once, parent, transform.position + new Vector3(0, 0, -0.001f), true, BombDuration);
    }
}
