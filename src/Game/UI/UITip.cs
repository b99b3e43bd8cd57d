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
        private Tween tween1;
        private Tween tween2;
        protected override void OnOpen()
        {
            base.OnOpen();
            UITip.Param _param = param as UITip.Param;
            this.Content.text = _param.Content;
            Banner.transform.localPosition = Vector3.zero;
            Banner.alpha = 1;

            this.tween1 = Banner.DOFade(0, 0.5f).SetDelay(1);
            this.tween2 = (Banner.transform as RectTransform).DOAnchorPosY(400, 1.5f).OnComplete(() => {
                this.tween1 = null;
                this.tween2 = null;
                Trunk.PanelMgr.Close<UITip>();
            });
        }

        protected override void OnClose() {
            if (this.tween1 != null) {
                this.tween1.Kill();
            }
            if (this.tween2 != null) {
                this.tween2.Kill();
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
