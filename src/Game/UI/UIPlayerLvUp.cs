/*
 * Level-up panel that plays an intro animation once, then loops a second one.
 */
using Spine.Unity;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIPlayerLvUp : UIPanelBase
    {
        public SkeletonGraphic graphic;
        public Button CancelBtn;
        
        protected override void OnOpen()
        {
            base.OnOpen();
            // The looping animation is queued on the same track 0 with no delay, so it starts as
            // soon as the intro ends.
            graphic.AnimationState.SetAnimation(0, "chuxian", false);
            graphic.AnimationState.AddAnimation(0, "xunhuan", true, 0);
            // The cancel button only becomes clickable once this timer fires.
            Trunk.TimerMgr.DoOnce(1200, delegate
            {
                CancelBtn.interactable = true;
            });
        }
        
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIPlayerLvUp>();
        }
    }
}
