/*
 * Splash panel that plays a DOTween sequence on open. After 1 s, canvas1 fades in, holds for 2 s
 * and fades out. Then canvas2 fades in as logo2's Spine animation starts, followed by a 2 s hold.
 * When the sequence completes, logo2 is hidden, canvas3 fades out linearly over 0.5 s and the
 * panel closes itself by name.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Game.UI
{
    public class UILogo : UIPanelBase
    {
        public CanvasGroup group;
        public GameObject logo;
        public CanvasGroup canvas1;
        public CanvasGroup canvas2;
        public CanvasGroup canvas3;
        public SkeletonGraphic logo2;

        private Sequence _sequence;

        protected override void OnOpen()
        {
            base.OnOpen();
            _sequence = DOTween.Sequence();
            _sequence.AppendInterval(1);
            _sequence.Append(canvas1.DOFade(1, 1));
            _sequence.AppendInterval(2);
            _sequence.Append(canvas1.DOFade(0, 1));
            _sequence.Append(canvas2.DOFade(1, 1).OnStart(delegate() { 
                logo2.AnimationState.SetAnimation(0, "animation", false); 
            }));
            _sequence.AppendInterval(2f);
            _sequence.OnComplete(delegate() {
                logo2.gameObject.SetActive(false); 
                canvas3.DOFade(0, 0.5f).OnComplete(delegate() {
                    Trunk.PanelMgr.Close("UILogo");
                }).SetEase(Ease.Linear);
            });
            
        }
    }
}
