using Game.UI;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 被动显示
    /// </summary>
    public class SoliderView_10001 : SoliderView
    {
    }
}
