/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 死亡长矛 
    /// </summary>
    public class SkillView_1020 : SKillView
    {
        public SkillView_1020(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
