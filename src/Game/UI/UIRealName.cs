/*
 * Real-name panel whose one confirm button works in three modes, chosen by which child object is
 * active. It either submits the form, returns from the failure view to the form, or closes after
 * success and reports the result to the caller's callback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIRealName : UIPanelBase
    {
        public class Param : UIParam
        {
            public Action<bool> callBack;
            public Param(Action<bool> callBack)
            {
                this.callBack = callBack;
            }
        }

        public GameObject InputObj;
        public GameObject SuccessObj;
        public GameObject FailedObj;

        public InputField Name;
        public InputField Id;

        public Button sureBtn;

        Param _param;

        protected override void OnOpen()
        {
            base.OnOpen();
            _param = param as Param;
        }

        public void OnClickSure()
        {
            if (InputObj.activeSelf)
            {
                string nameStr = Name.text;
                string idStr = Id.text;
                if (string.IsNullOrEmpty(nameStr))
                {
                    return;
                }
                if (string.IsNullOrEmpty(idStr))
                {
                    return;
                }
                // The button stays disabled until the RealName callback runs, which blocks
                // repeated submissions. An empty name or id field returns silently before this
                // point.
                sureBtn.interactable = false;
                Trunk.BIMgr.RealName(nameStr, idStr, (code) =>
                {
                    InputObj.SetActive(false);
                    // Only code 1 counts as success and sets PlayerPrefs realName to 1; any other
                    // code shows the failure view.
                    if (code == 1)
                    {
                        SuccessObj.SetActive(true);
                        PlayerPrefs.SetInt("realName", 1);
                    }
                    else
                    {
                        FailedObj.SetActive(true);
                    }
                    sureBtn.interactable = true;
                });
            }
            else
            {
                if (FailedObj.activeSelf)
                {
                    sureBtn.interactable = true;
                    InputObj.SetActive(true);
                    FailedObj.SetActive(false);
                }
                else
                {
                    sureBtn.interactable = false;
                    Trunk.PanelMgr.Close<UIRealName>();
                    // The panel closes before the callback is invoked with whether the success
                    // view is showing.
                    _param.callBack?.Invoke(SuccessObj.activeSelf);
                }
            }

        }
    }
}
