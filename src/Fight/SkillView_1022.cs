/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 弓箭大师
    /// </summary>
    public class SkillView_1022 : SKillView
    {
        public SkillView_1022(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
