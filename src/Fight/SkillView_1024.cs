/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 吾将签下不平等条约
    /// </summary>
    public class SkillView_1024 : SKillView
    {
        public SkillView_1024(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
