/*
 * Reward popup that reads an item id and amount at init and shows the matching reward row.
 * UIRewardInfoParam carries those two values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIRewardInfo : UIPanelBase
    {
        public Transform ItemGroup;
        public virtual void Enter()
        {
        }

        /// <summary>
        /// Setup runs in OnInit, so the row is chosen once from the param given at creation.
        /// </summary>
        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            UIRewardInfoParam uiRewardInfoParam = param as UIRewardInfoParam;

            ShowRewardCoin(uiRewardInfoParam.itemId, uiRewardInfoParam.itemValue);
        }

        private void ShowRewardCoin(int itemId, int itemValue)
        {
            // 10001 fills child 0 and 10002 fills child 1 with "+" and the amount, e.g. itemValue
            // 50 gives "+50"; 10003, 10004 and any other id show no row.
            switch (itemId)
            {
                case 10001:
                    ItemGroup.GetChild(0).gameObject.SetActive(true);
                    // Each row's amount label is its second child.
                    ItemGroup.GetChild(0).GetChild(1).GetComponent<Text>().text = "+" + itemValue;
                    break;
                case 10002:
                    ItemGroup.GetChild(1).gameObject.SetActive(true);
                    ItemGroup.GetChild(1).GetChild(1).GetComponent<Text>().text = "+" + itemValue;
                    break;
                case 10003:
                case 10004:
                    break;
            }
        }
        
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIRewardInfo>();
        }
    }
    
    public class UIRewardInfoParam : UIParam
    {
        public int itemId;
        public int itemValue;
        
        public UIRewardInfoParam(int itemId,int itemValue)
        {
            this.itemId = itemId;
            this.itemValue = itemValue;
        }
    }
}
