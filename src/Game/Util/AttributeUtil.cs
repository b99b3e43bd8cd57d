/*
 * Level costs and rewards. Player and card levels read the Other tables: PlayerLevel (row ID = level:
 * Exp to the next level, Addation = % blood and attack the player's cards get) and CardLevel (row
 * ID = card level: CostCard copies and CostCoin coins to level up from it, Exp = player exp for
 * reaching it). The camp has no table: its costs grow by a fixed amount per level.
 */
using UnityEngine;

namespace Game.Util
{
    public static class AttributeUtil
    {
        private const int CampCoinPerLevel = 500;
        private const int CampBrickPerLevel = 100;

        /// <summary>
        /// 升级到下一级所需经验; no row (past the last level) = never
        /// </summary>
        public static int GetPlayerCostExp(int lv)
        {
            PlayerLevel row;
            if (Trunk.ConfigMgr.PlayerLevelData.PlayerLevelDic.TryGetValue(lv, out row) && row.Exp > 0)
            {
                return row.Exp;
            }
            return int.MaxValue;
        }

        /// <summary>
        /// 玩家等级加成(百分比)
        /// </summary>
        public static int PlayerLevelAddition()
        {
            PlayerLevel row;
            if (Trunk.ConfigMgr.PlayerLevelData.PlayerLevelDic.TryGetValue(PlayerModel.Ins.PlayerInfo.Lv, out row))
            {
                return row.Addation;
            }
            return 0;
        }

        /// <summary>
        /// 卡牌从lv升级所需卡牌数
        /// </summary>
        public static int GetCardCostCard(int lv, CardInfo info)
        {
            CardLevel row = GetCardLevel(lv);
            return row != null ? row.CostCard : 0;
        }

        /// <summary>
        /// 卡牌从lv升级所需金币
        /// </summary>
        public static int GetCardCostCoin(int lv)
        {
            CardLevel row = GetCardLevel(lv);
            return row != null ? row.CostCoin : 0;
        }

        /// <summary>
        /// 卡牌升到lv时召唤师获得的经验
        /// </summary>
        public static int GetCardRewardExp(int lv)
        {
            CardLevel row = GetCardLevel(lv);
            return row != null ? row.Exp : 0;
        }

        public static int GetCampCostCoin(int lv)
        {
            return CampCoinPerLevel * Mathf.Max(1, lv);
        }

        public static int GetCampCostBrick(int lv)
        {
            return CampBrickPerLevel * Mathf.Max(1, lv);
        }

        private static CardLevel GetCardLevel(int lv)
        {
            CardLevel row;
            Trunk.ConfigMgr.CardLevelData.CardLevelDic.TryGetValue(lv, out row);
            return row;
        }
    }
}
