/*
 * Login panel with no members beyond those of UIPanelBase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Game.UI
{
    public class UILogin : UIPanelBase
    {
    }
}
