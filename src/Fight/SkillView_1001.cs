/*
 * Skill view for skill 1001 that only forwards its owner and SkillV to the SKillView constructor.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 破城
    /// </summary>
    public class SkillView_1001 : SKillView
    {
        public SkillView_1001(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }

        
    }
}
