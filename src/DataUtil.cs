/*
 * Card and soldier numbers. LevelIndexs are the card levels at which a soldier's skill reaches its
 * next value (SkillM.values[i]) and its stats +20%: level 1, then 6, 10 and 14 as the card info
 * shows them. The card level-up costs are AttributeUtil's.
 */
using Fight;
using Game.Util;

public static class DataUtil
{
    public static int[] LevelIndexs = new int[] { 1, 6, 10, 14 };

    private static readonly System.Reflection.MethodInfo CloneRow = typeof(object).GetMethod("MemberwiseClone",
        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

    /// <summary>
    /// 卡牌数值; lv -1 = the card's starting level
    /// </summary>
    public static CardValue GetCardValue(int cardId, int lv)
    {
        return new CardValue(cardId, lv, false);
    }

    public static SoliderValue GetSoliderValue(int soliderId, int lv)
    {
        SoliderValue value = new SoliderValue();
        // a copy: Solider_4001 rewrites attackType from the hero's weapon
        value.soliderm = (SoliderM)CloneRow.Invoke(Game.Trunk.ConfigMgr.GetSoliderM(soliderId), null);
        value.soliderv = Game.Trunk.ConfigMgr.GetSoliderV(soliderId);
        return value;
    }

    public static int GetCardCostCard(CardInfo info)
    {
        return AttributeUtil.GetCardCostCard(info.Lv, info);
    }

    public static int GetCardCostCoin(int lv)
    {
        return AttributeUtil.GetCardCostCoin(lv);
    }

    public static int GetCardRewardExp(int lv)
    {
        return AttributeUtil.GetCardRewardExp(lv);
    }
}
