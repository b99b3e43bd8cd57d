/*
 * Adds no behavior to SKillView; the constructor only forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 炸弹！一定范围内所有士兵受击，自爆炸死
    /// </summary>
    public class SkillView_1011 : SKillView
    {
        public SkillView_1011(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
