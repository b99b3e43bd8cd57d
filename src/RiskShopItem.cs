using UnityEngine;

/// <summary>
/// 冒险商店随机产生的数据信息
/// </summary>
public class RiskShopItem
{
    public int id;
    public int type;        //1、卡牌 2、金币魔方 3、装备 4、技能
    public int type2;       //1、武器 2、头部 3、身体 4、饰品
    public int quality;
    public int count;
    public int cost;
    public bool done;       //是否已经购买
}
