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
            string value1 = "";
            for (int i = 0; i < 3; i++)
            {
                transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
            if (value > 0)
            {
                value1 = string.Format("+{0}", value);
                ValueTxt = (transform.GetChild(0).GetChild(2)).GetComponent<Text>();
            }
            else if (campType == ECampType.Red)
            {
                value1 = string.Format("{0}", value);
                ValueTxt = (transform.GetChild(0).GetChild(1)).GetComponent<Text>();
            }
            else
            {
                value1 = string.Format("{0}", value);
                ValueTxt = (transform.GetChild(0).GetChild(0)).GetComponent<Text>();
            }
            ValueTxt.gameObject.SetActive(true);
            ValueTxt.text = value1;
            ValueTxt.transform.parent.parent.DOScale(Vector3.one * 0.5f, 0.66f).OnComplete(() =>
            {
                callBack?.Invoke(gameObject);
            });
        }
    }
}
