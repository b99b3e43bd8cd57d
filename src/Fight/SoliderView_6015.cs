using Game.UI;
using UnityEngine;

namespace Fight
{
    /// <summary>
    /// 奇美拉弓箭手
    /// </summary>
    public class SoliderView_6015 : SoliderView
    {
    }
}
