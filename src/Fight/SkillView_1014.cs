/*
 * Adds nothing to SKillView; the constructor just forwards the owner and SkillV.
 */
using Game;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 尸王 发射超远箭 墓园守护者
    /// </summary>
    public class SkillView_1014 : SKillView
    {
        public SkillView_1014(SoliderBase owner,SkillV skillv) : base(owner, skillv)
        {

        }
    }
}
