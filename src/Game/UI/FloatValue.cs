/*
 * Shows one signed number popup. StartShow hides the three styled Text children, enables one of
 * them and fills it, then runs a 0.66-second scale tween to 0.5. When the tween ends it hands its
 * own GameObject to the callback, so the caller can return it to a pool.
 */
using DG.Tweening;
using Fight;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class FloatValue : MonoBehaviour
    {
        Text ValueTxt;

        public void StartShow(ECampType campType, int value, Action<GameObject> callBack, string extra = null)
        {
            string text = "";
            for (int i = 0; i < 3; i++)
            {
                transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
            // Positive values always use child 2 with a plus sign, whatever the camp, e.g. 12
            // gives "+12". Zero or negative values use child 1 for Red and child 0 for other
            // camps, e.g. -5 for Red gives "-5".
            if (value > 0)
            {
                text = string.Format("+{0}", value);
                ValueTxt = (transform.GetChild(0).GetChild(2)).GetComponent<Text>();
            }
            else if (campType == ECampType.Red)
            {
                text = string.Format("{0}", value);
                ValueTxt = (transform.GetChild(0).GetChild(1)).GetComponent<Text>();
            }
            else
            {
                text = string.Format("{0}", value);
                ValueTxt = (transform.GetChild(0).GetChild(0)).GetComponent<Text>();
            }
            ValueTxt.gameObject.SetActive(true);
            ValueTxt.text = text;
            // ValueTxt's grandparent is this object's own transform, so the whole popup is
            // tweened, and the callback fires only on completion.
            ValueTxt.transform.parent.parent.DOScale(Vector3.one * 0.5f, 0.66f).OnComplete(() =>
            {
                callBack?.Invoke(gameObject);
            });
        }
    }
}
