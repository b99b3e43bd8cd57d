/*
 * A hall tab button that swaps its background sprite and calls its UIHallTab's Enter or Exit when
 * selected or deselected. SetTabState tints its images grey when disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.UI
{
    public class CardTab : MonoBehaviour
    {
        public Sprite ChosedSprite;
        public Sprite UnChosedSprite;
        public Image TabBack;

        public bool IsChosed { get; private set; }

        public UIHallTab HallTab;

        public void ShowCardState(bool isChosed)
        {
            // Repeating the current state returns early, so Enter or Exit runs only on a real
            // change.
            if (IsChosed == isChosed)
            {
                return;
            }

            if (isChosed)
            {
                HallTab.Enter();
            }
            else
            {
                HallTab.Exit();
            }

            IsChosed = isChosed;
            TabBack.sprite = IsChosed ? ChosedSprite : UnChosedSprite;
            TabBack.SetNativeSize();
        }

        public void SetTabState(bool enable)
        {
            // This covers every Image on this object and below it, so the background is tinted
            // along with any icons.
            Image[] imgs = transform.GetComponentsInChildren<Image>();
            foreach (var item in imgs)
            {
                item.color = enable?Color.white:Color.gray;
            }
        }

    }
}
