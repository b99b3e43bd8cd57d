/*
 * Adds no behavior to SKillView; the constructor only forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 牧师的祈祷 治疗兵种中血量最低的一个兵种
    /// </summary>
    public class SkillView_1013 : SKillView
    {
        public SkillView_1013(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
