/*
 * Declares the Sound row, where IsLoop is an int rather than a bool, with its array-and-dictionary
 * holder and the SoundTableData wrapper.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Sound {
	public int ID;
	public string Name;
	public int InitVolume;
	public int IsLoop;
	public string Desc;
	public int Delay;
	public int Type;
}
public class SoundData
{
    //这张表的所有数据
    public Sound[] Sound;
    // 这张表以Id为key的字典
    public Dictionary<int, Sound> SoundDic;

}

public class SoundTableData
{
    public Dictionary<string, object> sheets;
    public SoundData SoundData;
}
