/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 飞龙冲
    /// </summary>
    public class SkillView_1021 : SKillView
    {
        public SkillView_1021(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
