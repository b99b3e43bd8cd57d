/*
 * Shows the current main task from TaskModel: its description, a done or in-progress state, a
 * progress bar that is either full or empty, and reward items created from the cached "UIItem"
 * prefab. OnClickGet logs the task, closes the panel, asks TaskModel for the reward and adds the
 * reward items through ItemModel.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
namespace Game.UI
{
    //任务信息
    public class UITaskInfo : UIPanelBase
    {
        public Text DescTxt;
        public GameObject DoneState;
        public Text DoingTxt;
        public GameObject GetBtn;
        public Image Progress;
        public Transform RewardCont;
        private int[] itemids;
        private int[] itemValues;
        private TaskInfo taskInfo;

        protected override void OnOpen()
        {
            base.OnOpen();
            RefreshInfo();
        }

        void RefreshInfo()
        {
            this.taskInfo = Singleton<TaskModel>.Ins.TaskInfo;
            // With no task, the panel shows placeholder text, a full bar, and no get button or
            // state.
            if (this.taskInfo == null)
            {
                this.DescTxt.text = "期待后续任务!";
                this.DoneState.gameObject.SetActive(false);
                this.GetBtn.gameObject.SetActive(false);
                this.DoingTxt.text = "";
                this.Progress.fillAmount = 1;
                return;
            }
            this.DescTxt.text = Singleton<TaskModel>.Ins.GetTaskDesc();
            this.DoneState.gameObject.SetActive(taskInfo.TaskState == 1);
            DoingTxt.text = taskInfo.TaskState == 1 ? "" : "进行中...";
            // The bar has only two states: full when TaskState is 1, empty otherwise.
            this.Progress.fillAmount = taskInfo.TaskState == 1 ? 1 : 0;

            if (Singleton<TaskModel>.Ins.CurrentTask != null)
            {
                this.itemids = Singleton<TaskModel>.Ins.CurrentTask.RewardItems;
                this.itemValues = Singleton<TaskModel>.Ins.CurrentTask.RewardValues;
                // itemids and itemValues are parallel arrays, so itemValues needs at least as many
                // entries as itemids.
                for (int i = 0; i < itemids.Length; i++)
                {
                    GameObject item = GameObject.Instantiate(ResCache.Get<GameObject>("UIItem"), RewardCont);
                    UIItem uiItem = item.GetComponent<UIItem>();
                    item.SetActive(true);
                    uiItem.Show(itemids[i], itemValues[i], false);
                }
                // The get button appears only when CurrentTask exists and TaskState is 1.
                this.GetBtn.gameObject.SetActive(taskInfo.TaskState == 1);
            }

        }

        public void OnClickGet()
        {
            if (taskInfo != null)
            {
                Trunk.BIMgr.MainQuestsAction(taskInfo.TaskId);
            }
            Trunk.PanelMgr.Close<UITaskInfo>();
            Singleton<TaskModel>.Ins.GetTaskReward(null);
            // itemids stays null when CurrentTask was null, and in that case no items are added.
            if (itemids != null)
            {
                Singleton<ItemModel>.Ins.UpdateItem(itemids, itemValues, true);
            }
        }
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UITaskInfo>();
        }
    }
}
