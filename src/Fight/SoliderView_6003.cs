using Game.UI;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 连发骷髅
    /// </summary>
    public class SoliderView_6003 : SoliderView
    {
    }
}
