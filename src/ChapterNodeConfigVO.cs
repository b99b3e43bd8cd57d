/*
 * Declares the ChapterNode row, which repeats ChapterLevel's columns without Chapter, Level or
 * Rate, and its array-and-dictionary holder. Also declares a table container that keeps five
 * separate ChapterNodeData holders of that one type, one per numbered field.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ChapterNode {
	public int ID;
	public string backImg;
	public int TotalTime;
	public int bossId;
	public int blood;
	public int attack;
	public int[] summoner;
	public int[] summoncd;
	public int[] summonlv;
	public int[] rewardIds;
	public int[] rewardValues;
	public int[] extraParam1;
	public int[] extraParam2;
}
public class ChapterNodeData
{
    //这张表的所有数据
    public ChapterNode[] ChapterNode;
    // 这张表以Id为key的字典
    public Dictionary<int, ChapterNode> ChapterNodeDic;

}

public class ChapterNodeTableData
{
    public Dictionary<string, object> sheets;
    public ChapterNodeData ChapterNode1001Data;
    public ChapterNodeData ChapterNode1002Data;
    public ChapterNodeData ChapterNode1003Data;
    public ChapterNodeData ChapterNode2001Data;
    public ChapterNodeData ChapterNode9999Data;
}
