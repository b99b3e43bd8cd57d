
public class TaskInfo
{
    //任务id
    public int TaskId;
    //任务状态
    public int TaskState;//0未解锁 1进行中 2已结束已领取

    public TaskInfo()
    {
        this.TaskId = Game.Trunk.ConfigMgr.TaskItem.TaskItem[0].ID;
        this.TaskState = 0;
    }
}
