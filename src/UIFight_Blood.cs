/*
 * Shows a health bar for one unit. Init picks one of three child layouts (blue camp, red normal or
 * red boss), activates it, hides the other two and caches its fill image and label. RefreshBlood
 * then sets the fill ratio and a current/total text, so Init must run first. RefreshPostion places
 * the bar at a screen point inside ParentRect.
 */
using Fight;
using UnityEngine;
using UnityEngine.UI;

public class UIFight_Blood : MonoBehaviour
{
    Image BloodFill;
    Text bloodTxt;
    public void Init(Fight.ECampType campType, bool isBoss)
    {
        if (campType == Fight.ECampType.Blue)
        {
            // Each layout child is expected to hold the fill image at index 1 and the text at
            // index 2.
            BloodFill = transform.GetChild(0).GetChild(1).GetComponent<Image>();
            bloodTxt = transform.GetChild(0).GetChild(2).GetComponent<Text>();
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(2).gameObject.SetActive(false);
        }
        else
        {
            if (!isBoss)
            {
                BloodFill = transform.GetChild(1).GetChild(1).GetComponent<Image>();
                bloodTxt = transform.GetChild(1).GetChild(2).GetComponent<Text>();
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(2).gameObject.SetActive(false);

            }
            else
            {
                BloodFill = transform.GetChild(2).GetChild(1).GetComponent<Image>();
                bloodTxt = transform.GetChild(2).GetChild(2).GetComponent<Text>();
                transform.GetChild(0).gameObject.SetActive(false);
                transform.GetChild(1).gameObject.SetActive(false);
                transform.GetChild(2).gameObject.SetActive(true);
            }
        }
    }
    public void RefreshBlood(int curBlood, int totalBlood)
    {
        // Float division gives the ratio; for example, 30 of 120 fills 0.25.
        BloodFill.fillAmount = (float)curBlood / totalBlood;
        bloodTxt.text = string.Format("{0}/{1}", curBlood, totalBlood);
    }

    //底部的血条直接显示在空中
    public RectTransform ParentRect;
    public void RefreshPostion(Vector2 screenPoint)
    {
        Vector2 vector;
        // A null camera fits a screen-space overlay canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(ParentRect, screenPoint, null, out vector);
        (transform as RectTransform).anchoredPosition = vector;
    }
}
