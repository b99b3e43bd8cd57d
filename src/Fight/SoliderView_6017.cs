/*
 * Declares a view subclass that adds nothing to SoliderView.
 */
using Fight;
using DG.Tweening;
using UnityEngine;

namespace Fight
{
    public class SoliderView_6017 : SoliderView
    {
    }
}
