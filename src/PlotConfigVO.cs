/*
 * Declares the Plot row (chapterId, role, pos and talk columns), its array-and-dictionary holder
 * and the PlotTableData wrapper.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Plot {
	public int ID;
	public int chapterId;
	public string role;
	public int pos;
	public string talk;
}
public class PlotData
{
    //这张表的所有数据
    public Plot[] Plot;
    // 这张表以Id为key的字典
    public Dictionary<int, Plot> PlotDic;

}

public class PlotTableData
{
    public Dictionary<string, object> sheets;
    public PlotData PlotData;
}
