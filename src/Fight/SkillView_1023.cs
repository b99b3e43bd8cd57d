/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 黎明弓箭手
    /// </summary>
    public class SkillView_1023 : SKillView
    {
        public SkillView_1023(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
