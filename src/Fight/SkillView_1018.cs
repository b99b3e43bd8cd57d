/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 飞镖
    /// </summary>
    public class SkillView_1018 : SKillView
    {
        public SkillView_1018(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
