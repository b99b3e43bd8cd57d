/*
 * Adds only a public View1005 field to SoliderBase, and nothing here assigns it.
 */
using Game;
using DG.Tweening;

namespace Fight
{
    public class Solider_1005 : SoliderBase
    {
        public SoliderView_1005 View1005;
        public Solider_1005(SoliderModel model) : base(model)
        {
        }
    }
}
