/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 血神 拿命来换吧
    /// </summary>
    public class SkillView_1016 : SKillView
    {
        public SkillView_1016(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
