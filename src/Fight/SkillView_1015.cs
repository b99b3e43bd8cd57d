/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 死神 发射超远距离的死之触碰
    /// </summary>
    public class SkillView_1015 : SKillView
    {
        public SkillView_1015(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
