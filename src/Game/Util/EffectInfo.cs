/*
 * A pooled record of an effect that EffectTool plays: the effect object, the object it belongs to
 * and the timer that recycles it. Disposing stops the timer and returns the effect to the object
 * pool and the record to its own pool.
 */
using UnityEngine;

namespace Game.Util
{
    public class EffectInfo : Poolable<EffectInfo>
    {
        public GameObject Effect;
        public GameObject Owner;
        public int TimerKey = -1;

        public override void OnDispose()
        {
            Trunk.TimerMgr.ClearTimer(TimerKey);
            if (Effect != null)
            {
                Trunk.PoolMgr.PutObj(Effect);
            }
            Effect = null;
            Owner = null;
            TimerKey = -1;
            base.OnDispose();
        }
    }
}
