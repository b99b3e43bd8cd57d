/*
 * One tablet adjustment of ScreenAdaptation: the target, on which platforms it applies, its scale
 * (times the screen's aspect factor) and a position offset (from the origin or from where it is).
 */
using System;
using UnityEngine;

namespace Quick
{
    [Serializable]
    public class AdaptationInfo
    {
        public RectTransform target;
        public bool android = true;
        public bool ios = true;
        public float scale = 1f;
        public bool offsetBaseOnOrigial;
        public Vector3 positionOffset;
    }
}
