/*
 * Places a head icon along a track between LNode and RNode according to a progress value from 0 to
 * 1. The red camp starts at the right end with no rotation; the blue camp starts at the left end,
 * turned 180 degrees around y.
 */
using Fight;
using UnityEngine;
using UnityEngine.UI;

public class UIFight_LittelHead : MonoBehaviour
{
    public Image HeadIcon;
    public Transform LNode;
    public Transform RNode;
    public Transform Parent;
    public void InitHeadIcon(string res, ECampType campType)
    {
        HeadIcon.sprite = Game.Util.ResLoad.GetSprite("ItemIconAtlas", res);
        HeadIcon.SetNativeSize();
        Dis = RNode.transform.localPosition.x - LNode.transform.localPosition.x;
        if (campType == ECampType.Red)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            RefreshPro(1);
        }
        else
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            RefreshPro(0);
        }
    }

    /// <summary>
    /// Track length, set by InitHeadIcon; RefreshPro needs it set first.
    /// </summary>
    float Dis;
    public void RefreshPro(float x)
    {
        // Progress is clamped, so 1.4 becomes 1; with nodes at -100 and 100, a value of 0.25 gives
        // x = -50.
        x = Mathf.Max(0, Mathf.Min(x, 1));
        transform.localPosition = new Vector3(LNode.transform.localPosition.x + Dis * x, 0, 0);
    }
}
