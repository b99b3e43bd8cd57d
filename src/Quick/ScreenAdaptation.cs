/*
 * Decides at start whether the device counts as a phone or a tablet and adjusts UI for tablets.
 * Tablet-only objects are shown or hidden, and each enabled target is rescaled by a factor taken
 * from the screen's aspect ratio and then moved by its offset. An exception on one entry is caught
 * and the loop moves on to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Device = UnityEngine.Device;


namespace Quick
{
    public class ScreenAdaptation : MonoBehaviour
    {
        /// <summary>
        /// On iOS the device model string decides; elsewhere a long-to-short side ratio above 1.667
        /// counts as a phone, e.g. 2340x1080 (2.17) is a phone and 2048x1536 (1.33) is not.
        /// </summary>
        public static bool IsPhone()
        {
            bool value = true;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                value = SystemInfo.deviceModel.Contains("iPhone");
            }
            else
            {
                float multiple = Device.Screen.width > Device.Screen.height ? Device.Screen.width * 1.0f / Device.Screen.height : Device.Screen.height * 1.0f / Device.Screen.width;
                value = 1 * multiple > 1.667f;
            }
            return value;
        }

        /// <summary>
        /// Per-platform switch: Android and iOS use their own flag, and any other platform always
        /// applies the entry.
        /// </summary>
        private bool IsEnable(AdaptationInfo adInfo)
        {
            if (Application.platform == RuntimePlatform.Android)
                return adInfo.android;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return adInfo.ios;
            return true;
        }

        public List<AdaptationInfo> adaptationTargets = new List<AdaptationInfo>();//需要适配的部分
        public List<GameObject> showList = new List<GameObject>();//平板

        private Vector2 designResolution = new Vector2(2730, 1536);
        public void Start()
        {
            bool isPad = !IsPhone();//当前是否是平板
            for (int count = 0; count < showList.Count; count++)
            {
                try
                {
                    showList[count].SetActive(isPad);
                }catch(Exception e)
                {

                }
            }
            if (isPad)
            {
                foreach (AdaptationInfo adInfo in adaptationTargets)
                {
                    if (IsEnable(adInfo))
                    {
                        try
                        {
                            float multiple = (float)System.Math.Max(Device.Screen.width, Device.Screen.height) / System.Math.Min(Device.Screen.width, Device.Screen.height);
                            float min = 16 * 1.0f / 9;
                            float max = 4 * 1.0f / 3;
                            // A device counted as a phone keeps 1 above 16:9 and otherwise gets
                            // ratio/1.778. A tablet keeps 1 above 4:3 and otherwise gets
                            // ratio/1.333 minus 0.02, so an exact 4:3 screen gets 0.98.
                            multiple = IsPhone() ? (multiple > min ? 1 : multiple / min) : (multiple > max ? 1.0f : multiple / max - 0.02f);

                            adInfo.target.localScale = new Vector3(adInfo.scale * multiple, adInfo.scale * multiple, adInfo.target.localScale.z);
                            // With offsetBaseOnOrigial the position becomes just the offset;
                            // otherwise the offset is added to the current position.
                            adInfo.target.anchoredPosition3D = adInfo.offsetBaseOnOrigial ? Vector3.zero + adInfo.positionOffset : adInfo.target.anchoredPosition3D + adInfo.positionOffset;
                        }
                        catch (System.Exception e)
                        {

                        }
                    }
                }
            }
        }
    }
}
