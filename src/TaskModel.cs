/*
 * Tracks the player's current task. Init reads the saved TaskInfo and resolves its TaskId to a
 * TaskItem row. UpdateTaskState runs the check for that row's type against PlayerModel,
 * HoldCardModel or CampModel state and marks the task rewardable. GetTaskReward passes the row to
 * a callback and advances TaskInfo to the next ID. Both methods share CurrentTask and TaskInfo;
 * once no row follows, both are null, so those methods do nothing and GetTaskDesc returns its
 * placeholder.
 */
using System;
using UnityEngine;

public class TaskModel : Singleton<TaskModel>
{
    /// <summary>
    /// Row for the task in progress; null when TaskInfo is null or its TaskId has no row in
    /// TaskItemDic.
    /// </summary>
    public TaskItem CurrentTask;
    /// <summary>
    /// Saved progress: TaskId names the current row and TaskState holds an ETaskState value as an
    /// int.
    /// </summary>
    public TaskInfo TaskInfo;
    protected override void Init()
    {
        base.Init();
        // SaveMgr and ConfigMgr must be usable when the singleton initializes, because both are
        // read here.
        TaskInfo = Game.Trunk.SaveMgr.GetTaskInfo();
        if (TaskInfo != null)
        {
            // TryGetValue writes null to CurrentTask when the ID is missing, so an unknown saved
            // ID leaves a non-null TaskInfo with no current task.
            Game.Trunk.ConfigMgr.TaskItem.TaskItemDic.TryGetValue(TaskInfo.TaskId, out CurrentTask);
        }
        else
        {
            CurrentTask = null;
        }
    }
    /// <summary>
    /// This method only moves a task to CanReward and never resets the state. It repeats the save
    /// and the event every time the check passes, even if the task was already rewardable.
    /// </summary>
    public void UpdateTaskState()
    {
        if(CurrentTask != null)
        {
            bool isCanReward = false;
            // The int column is cast straight to ETaskType; a value matching no case falls to
            // default and leaves isCanReward false.
            switch ((ETaskType)CurrentTask.TaskType)
            {
                case ETaskType.PassedChapter:
                    isCanReward = CheckPassedChapter(CurrentTask);
                    break;
                case ETaskType.TotalCostCoin:
                    isCanReward = CheckTotalCostCoin(CurrentTask);
                    break;
                case ETaskType.TotalCostBrick:
                    isCanReward = CheckTotalCostBricks(CurrentTask);
                    break;
                case ETaskType.TotalCostMoney:
                    isCanReward = CheckTotalCostMoneys(CurrentTask);
                    break;
                case ETaskType.GetCardWithLv:
                    isCanReward = CheckGetCardWithLv(CurrentTask);
                    break;
                case ETaskType.NeedHeroLv:
                    isCanReward = CheckNeedHeroLv(CurrentTask);
                    break;
                case ETaskType.NeedCapmLv:
                    isCanReward = CheckNeedCampLv(CurrentTask);
                    break;
                case ETaskType.GetCardLvCount:
                    isCanReward = CheckGetCardLvCount(CurrentTask);
                    break;
                case ETaskType.ShopSummonCount:
                    isCanReward = CheckShopSummonCount(CurrentTask);
                    break;
                case ETaskType.JibaiMonster:
                    isCanReward = CheckJibaiMonster(CurrentTask);
                    break;
                case ETaskType.NeedPlayerLv:
                    isCanReward = CheckNeedPlayerLv(CurrentTask);
                    break;
                default:
                    break;
            }
            if(isCanReward)
            {
                TaskInfo.TaskState = (int)ETaskState.CanReward;
                Game.Trunk.SaveMgr.SaveTaskInfo(TaskInfo);
                Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateTaskUpdate);
            }
        }
    }
    /// <summary>
    /// This method does not check TaskState, so the caller decides when a reward is due. The
    /// callback receives the finished row before the model advances, and the next task is always ID
    /// + 1; for example, finishing 1004 moves to 1005.
    /// </summary>
    public void GetTaskReward(Action<TaskItem> callBack)
    {
        if(CurrentTask != null)
        {
            callBack?.Invoke(CurrentTask);
            TaskInfo.TaskId = CurrentTask.ID + 1;
            TaskInfo.TaskState = (int)ETaskState.Going;
            // UpdateCurrentTask resolves and saves the new ID first, so CurrentTask already points
            // at the next row when the event fires.
            UpdateCurrentTask();
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateTaskUpdate);
        }
    }
    /// <summary>
    /// When TaskInfo.TaskId has no row, TryGetValue leaves CurrentTask null and TaskInfo is
    /// cleared, so SaveTaskInfo is called with null.
    /// </summary>
    private void UpdateCurrentTask()
    {
        Game.Trunk.ConfigMgr.TaskItem.TaskItemDic.TryGetValue(TaskInfo.TaskId,out CurrentTask);
        if (CurrentTask == null)
        {
            TaskInfo = null;
        }
        Game.Trunk.SaveMgr.SaveTaskInfo(TaskInfo);
    }
    public string GetTaskName()
    {
        // Always returns an empty string; descriptive text comes from GetTaskDesc.
        return "";
    }
    public string GetTaskDesc()
    {
        if (CurrentTask != null)
        {
            // The targets become string arguments for the Desc format, filling {0}, {1} and so on
            // in TaskTarget order.
            string[] desc = Array.ConvertAll<int, string>(CurrentTask.TaskTarget, delegate (int s) { return s.ToString(); });
            // The indexer throws KeyNotFoundException if the task's TaskType has no TaskType row.
            TaskType taskType = Game.Trunk.ConfigMgr.TaskType.TaskTypeDic[CurrentTask.TaskType];
            // Prefixes the number ID - 1000; for example, ID 1005 with Desc "Reach level {0}" and
            // TaskTarget [20] gives "5. Reach level 20".
            return string.Format((CurrentTask.ID - 1000).ToString() + ". " + taskType.Desc, desc);
        }
        else
        {
            return "敬请期待后续任务!";
        }
    }
    /// <summary>
    /// TaskTarget[0] is a chapter number relative to 1000 and TaskTarget[1] is a node. For example,
    /// PassedChapter 1002 with node 4 gives chapter 2: target [2,3] passes on the node, [1,9]
    /// passes because chapter 2 is past 1, and [3,0] fails.
    /// </summary>
    private bool CheckPassedChapter(TaskItem taskItem)
    {
        int curChapter = Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter - 1000;
        int curNode = Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode;
        // Both indices are read, so fewer than two targets is logged as a config error and never
        // passes.
        if (taskItem.TaskTarget.Length > 1)
        {
            if(curChapter == taskItem.TaskTarget[0])
            {
                return curNode >= taskItem.TaskTarget[1];
            }
            else
            {
                return curChapter > taskItem.TaskTarget[0];
            }
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    /// <summary>
    /// This and the other single-threshold checks compare one counter with TaskTarget[0] using
    /// &gt;=, so reaching the target exactly passes. An empty TaskTarget logs an error and returns
    /// false.
    /// </summary>
    private bool CheckTotalCostCoin(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<PlayerModel>.Ins.PlayerInfo.TotalCostCoin >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    private bool CheckTotalCostBricks(TaskItem taskItem)
    {
        
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<PlayerModel>.Ins.PlayerInfo.TotalCostBrick >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    private bool CheckTotalCostMoneys(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<PlayerModel>.Ins.PlayerInfo.TotalCostMoney >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    /// <summary>
    /// Counts held cards whose Lv is at least TaskTarget[1] and needs at least TaskTarget[0] of
    /// them. For example, target [3,10] with levels 12, 10, 5 and 15 counts 3 and passes.
    /// </summary>
    private bool CheckGetCardWithLv(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 1)
        {
            int lvCount = 0;
            for (int i = 0; i < Singleton<HoldCardModel>.Ins.HoldCards.Count; i++)
            {
                if (Singleton<HoldCardModel>.Ins.HoldCards[i].Lv >= taskItem.TaskTarget[1])
                {
                    lvCount++;
                }
            }
            return lvCount >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    private bool CheckNeedHeroLv(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<CampModel>.Ins.CampInfo.Level >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    private bool CheckNeedCampLv(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<CampModel>.Ins.CampInfo.Level >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    /// <summary>
    /// Reads the stored counter PlayerInfo.TotalLvCardCount instead of scanning HoldCards as
    /// CheckGetCardWithLv does.
    /// </summary>
    private bool CheckGetCardLvCount(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<PlayerModel>.Ins.PlayerInfo.TotalLvCardCount >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    private bool CheckShopSummonCount(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<PlayerModel>.Ins.PlayerInfo.TotalSummonCount >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    private bool CheckJibaiMonster(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<PlayerModel>.Ins.PlayerInfo.TotalJibaiMonster >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }
    private bool CheckNeedPlayerLv(TaskItem taskItem)
    {
        if (taskItem.TaskTarget.Length > 0)
        {
            return Singleton<PlayerModel>.Ins.PlayerInfo.Lv >= taskItem.TaskTarget[0];
        }
        else
        {
            Debug.LogError(string.Format("Task:${0} 配置错误!", taskItem.ID));
            return false;
        }
    }

}
