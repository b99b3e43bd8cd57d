/*
 * Holds the adventure shop's saved state; a new one starts stamped at today's midnight, with no
 * refresh time, a zero refresh count and no items.
 */
using System.Collections.Generic;
using Game.Util;

/// <summary>
/// 玩家冒险商店数据信息
/// </summary>
public class RiskShopInfo
{
    public long timeStemp;
    public long timeRefresh;
    public int refreshCount;
    public List<RiskShopItem> RiskShopItems; //冒险商店当前的商品

    public RiskShopInfo()
    {
        this.timeStemp = TimerUtil.GetTodayZeroSeconds();
        this.timeRefresh = 0;
        this.refreshCount = 0;
        this.RiskShopItems = new List<RiskShopItem>();
    }
}
