/*
 * Declares a soldier that adds no behavior and uses SoliderBase unchanged.
 */
using Game;
using DG.Tweening;

namespace Fight
{
    /// <summary>
    /// 狂暴之口
    /// </summary>
    public class Solider_1006 : SoliderBase
    {
        public Solider_1006(SoliderModel model) : base(model)
        {
        }
    }
}
