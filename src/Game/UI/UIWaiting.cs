/*
 * Waiting panel with no members beyond those of UIPanelBase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIWaiting : UIPanelBase
    {
        
    }
}
