/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 复仇 死亡大精灵
    /// </summary>
    public class SkillView_1017 : SKillView
    {
        public SkillView_1017(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
