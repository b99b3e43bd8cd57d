/*
 * Holds the player record loaded from save and changes its currencies, energy, experience,
 * progress and profile, saving the record after each change and usually raising a client event for
 * the UI. The spend-style methods share one rule: a positive amount is always added, a negative
 * one only when the balance covers it, and the return value says whether it applied. Energy gains
 * one point per 300 ticks of a loop; Init first credits offline time from the saved login stamp,
 * then starts the loop from the leftover seconds.
 */
using Game.UI;
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家角色数据管理，包括玩家属性，装备，所拥有的其他数据集合等
/// </summary>
public class PlayerModel : Singleton<PlayerModel>
{
    public PlayerInfo PlayerInfo;

    private int energyTime = 300;

    private long loginTimeStamp;
    private long currentTimeStamp;
    private int startUpdateEnergyTimer = -1;
    /// <summary>
    /// Offline seconds left over after whole energy intervals; the tick loop starts counting from
    /// this value so a partly elapsed interval is not lost.
    /// </summary>
    private int lastTime;
    private long lastTicks;

    protected override void Init()
    {
        base.Init();
        //玩家属性初始化
        PlayerInfo = Game.Trunk.SaveMgr.GetPlayerInfo();

        //获取登录时间戳
        this.loginTimeStamp = Game.Trunk.SaveMgr.GetTimeStamp("loginStamp");
        // A missing stamp (-1) becomes now, so a first login earns no offline energy.
        this.loginTimeStamp = this.loginTimeStamp == -1 ? TimerUtil.GetNowSeconds() : this.loginTimeStamp;
        //获取当前时间戳
        this.currentTimeStamp = TimerUtil.GetNowSeconds();

        //获取能量并计算离线期间恢复的时间
        GetNewEnergy(this.loginTimeStamp, this.currentTimeStamp);

        //开启能量恢复
        this.StartUpdateEnergy();
    }
    
    //开始更新能量
    public void StartUpdateEnergy()
    {
        // For example, 1000 offline seconds credit 3 points and start the count at 100, so the
        // next point arrives after 200 more ticks.
        int counter = this.lastTime;

        // On every multiple of 300 a point is added only while energy is below max, and the login
        // stamp is saved either way, so later offline credit measures from the last completed
        // interval.
        startUpdateEnergyTimer = Game.Trunk.TimerMgr.DoLoop(1000, delegate() {
            //通知计时器
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateEnergyTimer, ++counter);

            //达到恢复间隔且能量未满
            if (counter % energyTime == 0)
            {
                if (PlayerModel.Ins.PlayerInfo.MaxEnergyValue > PlayerModel.Ins.PlayerInfo.EnergyValue)
                {
                    //添加能量
                    this.UpdateEnergy(1);
                }
                //保存到本地
                Game.Trunk.SaveMgr.SetTimeStamp("loginStamp", TimerUtil.GetNowSeconds());
            }
        });
    }

    /// <summary>
    /// 停止能量更新
    /// </summary>
    public void StopUpdateEnergy()
    {
        if (startUpdateEnergyTimer != -1)
        {
            Game.Trunk.TimerMgr.ClearTimer(startUpdateEnergyTimer);
        }
        startUpdateEnergyTimer = -1;
    }

    /// <summary>
    /// Compares today's midnight with the saved day stamp; a missing stamp or a gap of a day or
    /// more returns true and saves the new stamp, so a second call on the same day returns false.
    /// </summary>
    public bool IsReset()
    {
        //读取本地存储的每日重置tick
        long tick = Game.Trunk.SaveMgr.GetDayTick();

        //获取当前Tick时间
        this.lastTicks = TimerUtil.GetTodayZeroSeconds();

        if (tick < 0)
        {
            //第一次创建保存当前tick
            Game.Trunk.SaveMgr.SaveNewDayTick(this.lastTicks);
            return true;
        }
        else
        {
            //判断是否大于一天24小时(86400秒)
            if (this.lastTicks - tick >= 86400)
            {
                Game.Trunk.SaveMgr.SaveNewDayTick(this.lastTicks);
                return true;
            }
            else
                return false;
        }
    }

    /// <summary>
    /// Gains add to TotalGetCoin and spends add to TotalCostCoin; a balance of 50 with -80 returns
    /// false and changes nothing. Task states are rechecked after saving.
    /// </summary>
    public bool UpdateCoin(int coinValue)
    {
        if (coinValue > 0 || this.PlayerInfo.CoinValue >= Mathf.Abs(coinValue))
        {
            this.PlayerInfo.CoinValue += coinValue;
            if (coinValue > 0)
            {
                this.PlayerInfo.TotalGetCoin += coinValue;
            }
            else
            {
                this.PlayerInfo.TotalCostCoin += Mathf.Abs(coinValue);
            }

            Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateCoin);
            Singleton<TaskModel>.Ins.UpdateTaskState();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Overwrites the login stamp with now, then credits whole intervals capped at the missing
    /// amount, but only when energy is below max; with full energy lastTime keeps its value.
    /// </summary>
    private bool GetNewEnergy(long proTimeStamp,long nextTimeStamp)
    {
        //保存起始时间到本地
        Game.Trunk.SaveMgr.SetTimeStamp("loginStamp", TimerUtil.GetNowSeconds());
        if (PlayerModel.Ins.PlayerInfo.EnergyValue < PlayerModel.Ins.PlayerInfo.MaxEnergyValue)//开始状态能量未满
        {
            // The cast applies to the difference before dividing: 1000 seconds give 3 points with
            // a remainder of 100.
            int remain = (int)(nextTimeStamp - proTimeStamp) / energyTime;
            lastTime = (int)(nextTimeStamp - proTimeStamp) % energyTime;


            remain = Mathf.Min(remain, PlayerModel.Ins.PlayerInfo.MaxEnergyValue - PlayerModel.Ins.PlayerInfo.EnergyValue);
            this.UpdateEnergy(remain);

            return true;
        }

        return false;
    }

    public bool UpdateEnergy(int energyValue)
    {
        if (energyValue > 0 || this.PlayerInfo.EnergyValue >= Mathf.Abs(energyValue))
        {
            this.PlayerInfo.EnergyValue += energyValue;
            Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateEnergy);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Only spends are totalled, into TotalCostMoney; tickets and bricks below save without raising
    /// any event.
    /// </summary>
    public bool UpdateMoney(int moneyValue)
    {
        if (moneyValue > 0 || this.PlayerInfo.MoneyValue >= Mathf.Abs(moneyValue))
        {
            this.PlayerInfo.MoneyValue += moneyValue;
            if (moneyValue <= 0)
            {
                this.PlayerInfo.TotalCostMoney += Mathf.Abs(moneyValue);
            }
            Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
            Singleton<TaskModel>.Ins.UpdateTaskState();

            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateMoney);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool UpdateCup(int cupValue)
    {
        if (cupValue > 0 || this.PlayerInfo.CupValue >= Mathf.Abs(cupValue))
        {
            this.PlayerInfo.CupValue += cupValue;
            Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
            Singleton<TaskModel>.Ins.UpdateTaskState();
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateCup);
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool UpdateTicket(int ticketValue)
    {
        if (ticketValue > 0 || this.PlayerInfo.ClearTicketCount >= Mathf.Abs(ticketValue))
        {
            this.PlayerInfo.ClearTicketCount += ticketValue;
            Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool UpdateBrick(int brickValue)
    {
        if (brickValue > 0 || this.PlayerInfo.BrickValue >= Mathf.Abs(brickValue))
        {
            this.PlayerInfo.BrickValue += brickValue;
            Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Levels up while the total reaches the current level's cost, carrying the surplus: 80 held
    /// plus 50 gained against a cost of 100 gives one level and 30 left, then the next level's cost
    /// is checked. Level is clamped to 40, and MaxLv is set when a level-up would pass it.
    /// </summary>
    public void UpdateExp(int exp)
    {
        int resultExp = this.PlayerInfo.Exp + exp;
        int maxExp = AttributeUtil.GetPlayerCostExp(PlayerModel.Ins.PlayerInfo.Lv);
        int oldLv = PlayerInfo.Lv;
        while (resultExp >= maxExp)
        {
            resultExp -= maxExp;
            this.PlayerInfo.Lv++;
            if (this.PlayerInfo.Lv > 40)
            {
                this.PlayerInfo.MaxLv = true;
            }
            this.PlayerInfo.Lv = Mathf.Min(40, PlayerInfo.Lv);
            maxExp = AttributeUtil.GetPlayerCostExp(PlayerModel.Ins.PlayerInfo.Lv);
        }
        this.PlayerInfo.Exp = resultExp;
        // Card data and fight value refresh only when the level rose; the event carries that flag.
        if (oldLv < PlayerInfo.Lv)
        {
            HoldCardModel.Ins.PlayerLvUpUpdate();
            PlayerInfo.FightValue = HoldCardModel.Ins.GetHoldCardFight();
        }
        Singleton<TaskModel>.Ins.UpdateTaskState();
        Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
        Game.Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateExp, oldLv < PlayerInfo.Lv);
    }

    public void UpdateChapterNode(int chapter, int node)
    {
        this.PlayerInfo.PassedChapter = chapter;
        this.PlayerInfo.PassedChapterNode = node;
        Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
        Singleton<TaskModel>.Ins.UpdateTaskState();
    }

    public void UpdateName(string Name)
    {
        if (string.IsNullOrEmpty(Name))
        {
            return;
        }
        this.PlayerInfo.Name = Name;
        Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
    }

    public void UpdateHeadIcon(string HeadIcon)
    {
        this.PlayerInfo.HeadIcon = HeadIcon;
        Game.Trunk.SaveMgr.SavePlayerInfo(this.PlayerInfo);// 数据存储在本地
    }

    /// <summary>
    /// Offline reward for the seconds since the saved TimeReward stamp, using the passed chapter's
    /// config. Both lists are always replaced, and they stay empty under 60 seconds or when there
    /// is no config. Time is capped at MaxTime and counted in whole minutes.
    /// </summary>
    public void UpdateTimeReward(ref List<int> itemid, ref List<int> value)
    {
        itemid = new List<int>();
        value = new List<int>();
        long proStamp = Game.Trunk.SaveMgr.GetTimeStamp("TimeReward");
        int passTime = (int)(TimerUtil.GetNowSeconds() - proStamp);
        int chapter = PlayerModel.Ins.PlayerInfo.PassedChapter;
        float hours = passTime / 3600f;
        MathUtil.GetChapterRewardOne(chapter, hours);
        if (passTime >= 60)
        {
            TimeReward rewardData;
            if (Game.Trunk.ConfigMgr.TimeRewardData.TimeRewardDic.TryGetValue(chapter, out rewardData))
            {
                passTime = Mathf.Min(passTime, rewardData.MaxTime);
                int counter = passTime / 60;
                for (int i = 0; i < rewardData.Items.Length; i++)
                {
                    // Integer Random.Range excludes its top, so the roll is 0 to 999 and a weight
                    // of 999 or more always passes.
                    if (UnityEngine.Random.Range(0, 1000) <= rewardData.ItemWeight[i])
                    {
                        int item = rewardData.Items[i];
                        // For example, 10 per minute over 4 minutes with a cap of 30 gives 30.
                        int itemValue = Mathf.Min(rewardData.Values[i] * counter, rewardData.MaxValues[i]);
                        itemid.Add(item);
                        value.Add(itemValue);
                    }

                }
            }
            else
            {
                Debug.LogError(string.Format("{0}_挂机配置不存在！", chapter));
            }
        }
    }
}
