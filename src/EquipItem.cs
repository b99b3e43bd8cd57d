using System;

[Serializable]
public class EquipItem
{
    /// <summary>
    /// ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 描述
    /// </summary>
    public string Desc;

    /// <summary>
    /// 属性最大值
    /// </summary>
    public int MaxValue;

    /// <summary>
    /// 属性图标
    /// </summary>
    public string Icon;
}
