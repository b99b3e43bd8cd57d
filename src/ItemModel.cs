/*
 * Applies item rewards to the player by routing each item id, through its config type, to a
 * currency update or a card grant, optionally showing a reward panel first.
 */
using System.Collections.Generic;
using Game;
using Game.UI;

public class ItemModel : Singleton<ItemModel>
{
    
    protected override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// 更新道具
    /// </summary>
    public void UpdateItem(int[] itemIds, int[] itemCounts, bool showReward = false)
    {
        // itemIds and itemCounts are parallel arrays. The panel opens before anything is applied
        // and lists every item, including ones the loop below ignores.
        if (showReward)
        {
            List<RewardInfo> rewards = new List<RewardInfo>();
            for (int i = 0; i < itemIds.Length; i++)
            {
                RewardInfo info = new RewardInfo();
                info.itemid = itemIds[i];
                info.count = itemCounts[i];
                Item itemData = Game.Trunk.ConfigMgr.ItemData.ItemDic[info.itemid];
                info.quality = itemData.Item_Quality;
                info.type = 1;
                rewards.Add(info);
            }
            Game.Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(rewards, null), false);
        }
        
        for (int i = 0; i < itemIds.Length; i++)
        {
            int id = itemIds[i];
            int itemCount = itemCounts[i];
            Item itemData = Game.Trunk.ConfigMgr.ItemData.ItemDic[id];
            // Type-1 ids 10001 to 10004 each go to one PlayerModel update. Any other type-1 id
            // reaches break and changes nothing, and types other than 1 and 3 are skipped.
            switch (itemData.Item_Type)
            {
                case 1:
                    switch (itemData.ID)
                    {
                        case 10001:
                            PlayerModel.Ins.UpdateCoin(itemCount);
                            continue;
                        case 10002:
                            PlayerModel.Ins.UpdateMoney(itemCount);
                            continue;
                        case 10003:
                            PlayerModel.Ins.UpdateBrick(itemCount);
                            continue;
                        case 10004:
                            PlayerModel.Ins.UpdateCup(itemCount);
                            continue;
                    }
                    break;
                case 3:
                    // Cards are granted with one UpdateCards call per copy, so a count of 3 runs
                    // three saves and three event triggers, and a count of 0 grants nothing.
                    for (int j = 0; j < itemCounts[i]; j++)
                    {
                        HoldCardModel.Ins.UpdateCards(new List<int> { itemData.Item_MapId });
                    }
                    break;
                default:
                    continue;
            }
            
        }
        
    }
}
