/*
 * Shows a floating text banner. On open it resets the banner's position and alpha, starts a 0.5 s
 * fade after a 1 s delay, and moves the banner up to y 400 over 1.5 s, so both tweens end
 * together. The panel closes itself when the move completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
namespace Game.UI
{
    //提示
    public class UITip : UIPanelBase
    {
        public Text Content;
        public CanvasGroup Banner;
        private Tween fadeTween;
        private Tween moveTween;
        protected override void OnOpen()
        {
            base.OnOpen();
            UITip.Param _param = param as UITip.Param;
            this.Content.text = _param.Content;
            Banner.transform.localPosition = Vector3.zero;
            Banner.alpha = 1;

            this.fadeTween = Banner.DOFade(0, 0.5f).SetDelay(1);
            // The completion callback clears both tween fields before closing, so OnClose does not
            // kill the tween that is just finishing.
            this.moveTween = (Banner.transform as RectTransform).DOAnchorPosY(400, 1.5f).OnComplete(() => {
                this.fadeTween = null;
                this.moveTween = null;
                Trunk.PanelMgr.Close<UITip>();
            });
        }

        /// <summary>
        /// Kills any tween still running when the tip closes early, so the move cannot later call
        /// Close on a panel that is already shut.
        /// </summary>
        protected override void OnClose() {
            if (this.fadeTween != null) {
                this.fadeTween.Kill();
            }
            if (this.moveTween != null) {
                this.moveTween.Kill();
            }
            base.OnClose();
        }

        public class Param : UIParam
        {
            public string Content;
            public Param(string content)
            {
                Content = content;
            }
        }

    }


}
