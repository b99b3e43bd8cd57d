/*
 * Task condition kinds are numbered explicitly from 1 to 11, so a default 0 matches no member.
 */
using UnityEngine;

public enum ETaskType
{
    PassedChapter = 1,
    TotalCostCoin = 2,
    TotalCostBrick= 3,
    TotalCostMoney = 4,
    GetCardWithLv = 5,
    NeedHeroLv = 6,
    NeedCapmLv = 7,
    GetCardLvCount = 8,
    ShopSummonCount = 9,
    JibaiMonster = 10,
    NeedPlayerLv = 11,
    
}
