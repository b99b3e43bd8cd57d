using Game.UI;
using DG.Tweening;
using UnityEngine;
namespace Fight
{
    /// <summary>
    /// 幽灵
    /// </summary>
    public class SoliderView_6009 : SoliderView
    {
    }
}
