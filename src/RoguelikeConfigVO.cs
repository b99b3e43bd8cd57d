/*
 * Declares the Roguelike row, whose columns other than name and desc are all ints, with its
 * array-and-dictionary holder and the RoguelikeTableData wrapper.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Roguelike {
	public int ID;
	public int roguetype;
	public int level;
	public string name;
	public string desc;
	public int addValue;
	public int maxValue;
	public int valueType;
}
public class RoguelikeData
{
    //这张表的所有数据
    public Roguelike[] Roguelike;
    // 这张表以Id为key的字典
    public Dictionary<int, Roguelike> RoguelikeDic;

}

public class RoguelikeTableData
{
    public Dictionary<string, object> sheets;
    public RoguelikeData RoguelikeData;
}
