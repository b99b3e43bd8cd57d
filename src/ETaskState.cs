/*
 * TaskInfo.TaskState: 0 in progress, 1 done and waiting to be claimed (UITaskInfo shows the claim
 * button for 1).
 */
public enum ETaskState
{
    Going = 0,
    CanReward = 1
}
