/*
 * Declares the SysUnlock row of four int columns (ID, Sys_Id, Condition and Condition_Value) with
 * its holder and the SysUnlockTableData wrapper.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SysUnlock {
	public int ID;
	public int Sys_Id;
	public int Condition;
	public int Condition_Value;
}
public class SysUnlockData
{
    //这张表的所有数据
    public SysUnlock[] SysUnlock;
    // 这张表以Id为key的字典
    public Dictionary<int, SysUnlock> SysUnlockDic;

}

public class SysUnlockTableData
{
    public Dictionary<string, object> sheets;
    public SysUnlockData SysUnlockData;
}
