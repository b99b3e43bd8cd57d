/*
 * A soldier's speech bubble on the fight panel, following the screen point above the soldier.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UISoliderTalk : MonoBehaviour
    {
        public Text TalkTxt;

        public void ShowTalk(string talk)
        {
            TalkTxt.text = talk;
        }

        public void RefreshPostion(Vector3 screenPoint)
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, screenPoint, null, out localPoint);
            (transform as RectTransform).anchoredPosition = localPoint;
        }
    }
}
