/*
 * Declares the TaskItem and TaskType rows with their array-and-dictionary holders.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TaskItem {
	public int ID;
	/// <summary>
	/// TaskModel casts TaskType to ETaskType to pick a check and uses it as the key into
	/// TaskTypeDic. TaskTarget holds that check's thresholds, read at index 0 and, for some types,
	/// also index 1.
	/// </summary>
	public int TaskType;
	public int[] TaskTarget;
	public int[] RewardItems;
	public int[] RewardValues;
}
public class TaskItemData
{
    //这张表的所有数据
    public TaskItem[] TaskItem;
    // 这张表以Id为key的字典
    public Dictionary<int, TaskItem> TaskItemDic;

}

[Serializable]
public class TaskType {
	public int ID;
	public string Name;
	public string Desc;
}
public class TaskTypeData
{
    //这张表的所有数据
    public TaskType[] TaskType;
    // 这张表以Id为key的字典
    public Dictionary<int, TaskType> TaskTypeDic;

}

public class TaskTableData
{
    public Dictionary<string, object> sheets;
    public TaskItemData TaskItemData;
    public TaskTypeData TaskTypeData;
}
