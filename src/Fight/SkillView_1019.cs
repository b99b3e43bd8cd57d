/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 投掷短矛
    /// </summary>
    public class SkillView_1019 : SKillView
    {
        public SkillView_1019(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
