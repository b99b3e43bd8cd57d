/*
 * Loads per-item shop purchase records from save: eight fixed slots kept in named fields, and a
 * list holding every configured shop item plus id 3002. A purchase updates the list entry and
 * saves it under its id, while the daily reset clears the fixed slots.
 */
using System.Collections.Generic;


/// <summary>
/// 玩家商店数据管理
/// </summary>
public class ShopModel : Singleton<ShopModel>
{
    public List<ShopItemInfo> ItemInfos;
    public ShopItemInfo EquipInfo;
    public ShopItemInfo SuperBoxInfo;
    public ShopItemInfo BrickBoxInfo;
    public ShopItemInfo SkillBoxInfo;
    public ShopItemInfo CommonInfo;
    public ShopItemInfo LimitInfo;
    public ShopItemInfo CoinInfo;
    public ShopItemInfo MoneyInfo;
    private List<int> itemIds;

    protected override void Init()
    {
        base.Init();
        EquipInfo = Game.Trunk.SaveMgr.GetShopItemInfo(1001);
        SuperBoxInfo = Game.Trunk.SaveMgr.GetShopItemInfo(1002);
        BrickBoxInfo = Game.Trunk.SaveMgr.GetShopItemInfo(1003);
        SkillBoxInfo = Game.Trunk.SaveMgr.GetShopItemInfo(1004);
        CommonInfo = Game.Trunk.SaveMgr.GetShopItemInfo(3001);
        LimitInfo = Game.Trunk.SaveMgr.GetShopItemInfo(3003);
        CoinInfo = Game.Trunk.SaveMgr.GetShopItemInfo(3004);
        MoneyInfo = Game.Trunk.SaveMgr.GetShopItemInfo(3005);
        itemIds = new List<int>();
        foreach (var item in Game.Trunk.ConfigMgr.ShopItemData.ShopItem)
        {
            itemIds.Add(item.ID);
        }
        // 3002 is appended after the configured ids so it also has a record in the list.
        itemIds.Add(3002);
        ItemInfos = new List<ShopItemInfo>();
        for (int i = 0; i < itemIds.Count; i++)
        {
            ShopItemInfo info = Game.Trunk.SaveMgr.GetShopItemInfo(itemIds[i]);
            // The id is set on each loaded record because SetItemInfo and GetItemInfo find entries
            // by itemId.
            info.itemId = itemIds[i];
            ItemInfos.Add(info);
        }
    }

    /// <summary>
    /// Records one purchase: the count goes up, the time is set to now, and the record is saved
    /// under the same id.
    /// </summary>
    public void SetItemInfo(int id)
    {
        var info = ItemInfos.Find(a => a.itemId == id);
        info.buyCount++;
        info.buyTime = Game.Util.TimerUtil.GetNowSeconds();
        Game.Trunk.SaveMgr.SaveShopItemInfo(id, info);
    }

    public ShopItemInfo GetItemInfo(int id)
    {
        return ItemInfos.Find(a => a.itemId == id);
    }

    /// <summary>
    /// Clears the eight fixed slots, setting each time to -1 and saving each one. The equipment
    /// slot clears buyCount2 rather than buyCount, and records in ItemInfos are not touched here.
    /// </summary>
    public void ResetShopData()
    {

        EquipInfo.buyCount2 = 0;
        EquipInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(1001, EquipInfo);

        SuperBoxInfo.buyCount = 0;
        SuperBoxInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(1002, SuperBoxInfo);

        BrickBoxInfo.buyCount = 0;
        BrickBoxInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(1003, BrickBoxInfo);

        SkillBoxInfo.buyCount = 0;
        SkillBoxInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(1004, SkillBoxInfo);

        CommonInfo.buyCount = 0;
        CommonInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(3001, CommonInfo);

        LimitInfo.buyCount = 0;
        LimitInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(3003, LimitInfo);

        CoinInfo.buyCount = 0;
        CoinInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(3004, CoinInfo);

        MoneyInfo.buyCount = 0;
        MoneyInfo.buyTime = -1;
        Game.Trunk.SaveMgr.SaveShopItemInfo(3005, MoneyInfo);
    }
}
