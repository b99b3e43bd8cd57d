/*
 * Uses the shared SoliderView as is for one soldier type, with Init only forwarding to the base.
 */
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    public class SoliderView_2001 : SoliderView
    {
        public override void Init(SoliderModel model, ECampType campType, bool showLittle = true)
        {
            base.Init(model, campType, showLittle);
        }
    }
}
