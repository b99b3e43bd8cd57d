/*
 * The monster collection: one row per monster met (name from the Monster table). A monster's
 * reward (Monster.Reward military pay, item 10002) can be taken once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    /// <summary>
    /// Rebuilds the collection list every time the panel opens by cloning a hidden template row for
    /// each entry of HandMonsterUtil's saved MonsterList, and rebuilds it again after each claim.
    /// OnClickGet marks the entry taken, saves the collection, credits the reward item and raises
    /// OnGetHandMonster so other views can update.
    /// </summary>
    public class UIHandMonster : UIPanelBase
    {
        private const int RewardItemId = 10002;

        public Transform MonsterCont;
        public GameObject ItemObj;

        protected override void OnOpen()
        {
            base.OnOpen();
            RefreshList();
        }

        void RefreshList()
        {
            // Rows from an earlier open or refresh are removed, but the template is skipped
            // because it may sit inside the container and is needed for cloning.
            for (int i = MonsterCont.childCount - 1; i >= 0; i--)
            {
                var child = MonsterCont.GetChild(i).gameObject;
                if (child != ItemObj)
                {
                    Destroy(child);
                }
            }
            // The template stays hidden, so only the filled clones show; each clone is switched on
            // after it is filled.
            ItemObj.SetActive(false);
            foreach (var model in HandMonsterUtil.Ins.MonsterList)
            {
                Monster monster = Trunk.ConfigMgr.MonsterData.MonsterDic[model.ID];
                // Copied to a local so each button's lambda keeps its own monster id.
                int monsterId = model.ID;
                var go = Instantiate(ItemObj, MonsterCont);
                go.name = "Monster" + monsterId;
                go.transform.GetChild(0).GetComponent<Text>().text = monster.Name;
                // A claimed entry shows a fixed label instead of the amount, and its button is
                // disabled on the next line.
                go.transform.GetChild(1).GetComponent<Text>().text = model.GetReward ? "已领取" : monster.Reward.ToString();
                var getBtn = go.transform.GetChild(2).GetComponent<Button>();
                getBtn.interactable = !model.GetReward;
                getBtn.onClick.AddListener(() => { OnClickGet(monsterId); });
                go.SetActive(true);
            }
        }

        public void OnClickGet(int monsterId)
        {
            HandMonsterModel model = HandMonsterUtil.Ins.MonsterList.Find(a => a.ID == monsterId);
            // A missing entry or a second tap on a claimed one does nothing, so the reward is paid
            // at most once.
            if (model == null || model.GetReward)
            {
                return;
            }
            model.GetReward = true;
            HandMonsterUtil.Ins.Save();
            Monster monster = Trunk.ConfigMgr.MonsterData.MonsterDic[monsterId];
            Singleton<ItemModel>.Ins.UpdateItem(new int[] { RewardItemId }, new int[] { monster.Reward }, true);
            Trunk.EventMgr.EventTrigger(ClientEventCode.OnGetHandMonster);
            // Rebuilt so the claimed row shows its label and a disabled button.
            RefreshList();
        }

        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIHandMonster>();
        }
    }
}
