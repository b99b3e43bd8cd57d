
/// <summary>
/// Holds the player's saved progress, currencies, lifetime counters and daily counters, with the
/// constructor supplying starting values for a new player.
/// </summary>
public class PlayerInfo
{
    public int Lv;
    public bool MaxLv;
    public int Exp;
    public string Name;
    public string HeadIcon;
    public int FightValue;
    
    public int PassedChapter;
    public int PassedChapterNode;
    /// <summary>
    /// The constructor runs after these initializers, so a new object ends with TotalClearTicket 0
    /// and ClearTicketCount 5; the 50 and 1 here are overwritten.
    /// </summary>
    public int TotalClearTicket = 50;
    public int ClearTicketCount = 1;
    public int ClearTicketMax = 50;
    
    public int TotalGetCoin;
    public int TotalCostCoin;
    public int TotalCostBrick;
    public int TotalCostMoney;
    public int TotalLvCardCount;
    public int TotalSummonCount;
    public int TotalHightSummonCount;
    public int TotalJibaiMonster;
    
    //皇冠
    public int CupValue;
    //铜钱
    public int CoinValue;
    //军饷
    public int MoneyValue;
    //砖块
    public int BrickValue;
    //体力
    public int EnergyValue;
    public int MaxEnergyValue;
    //累计登录天数
    public int TotalDay;
    //累计签到天数
    public int SignDay;
    //今天体力购买次数
    public int EnergyBuyCount;
    //今天挑战冒险成功次数
    public int RiskChallengeCount;
    //剩余免费普通召唤次数
    public int commonSummonLeftCount;
    //限定剩余召唤次数
    public int limitSummonCount;
    //观看广告次数
    public int ShowAdCount;
    public string userId = "";

    public PlayerInfo()
    {
        Lv = 1;
        Exp = 0;
        Name = "阿童木";
        HeadIcon = "";
        FightValue = 0;
        TotalClearTicket = 0;
        PassedChapter = 1001;
        PassedChapterNode = 0;
        ClearTicketCount = 5;
        ClearTicketMax = 50;
        CoinValue = 1000;
        CupValue = 0;
        BrickValue = 0;
        EnergyValue = 50;
        MoneyValue = 0;
        MaxEnergyValue = 50;
        TotalDay = 0;
        SignDay = 0;
        TotalGetCoin = 0;
        TotalCostCoin = 0;
        TotalCostBrick = 0;
        TotalCostMoney = 0;
        TotalLvCardCount = 0;
        TotalSummonCount = 0;
        TotalHightSummonCount = 0;
        TotalJibaiMonster = 0;
        RiskChallengeCount = 0;
        // EnergyBuyCount isn't set here and starts at the int default of 0.
        commonSummonLeftCount = 3;
        limitSummonCount = 1;
        ShowAdCount = 0;
        
    }

    /// <summary>
    /// Clears only EnergyBuyCount and RiskChallengeCount; every other field, including ShowAdCount
    /// and commonSummonLeftCount, keeps its value.
    /// </summary>
    public void Reset()
    {
        EnergyBuyCount = 0;
        RiskChallengeCount = 0;
    }
}  
