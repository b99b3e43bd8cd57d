/*
 * The player's save, one Easy Save key per record, all in the one ES3 file. Every getter answers
 * for a new player too: a new record of its class (a new TaskInfo is the first task), an empty
 * list, or -1 / false for the numbers; GetTimeRewards and GetCampSkillInfo give null (their users
 * build their own), GetTaskInfo null once every task is done. GetHeroInfo and GetHeroEquipInfo
 * give new objects: nothing changes the hero's info, and HeroEquipInfo reads the saved equipment.
 * GetGuideStep is the saved guide step, currentStep the step inside the running guide group.
 * After DeleteAll (logout) this instance writes nothing more, so a frame of the old game that runs
 * on before the reload cannot put the old player back into the new save.
 */
using System.Collections.Generic;

public class SaveManager
{
    private const string PlayerInfoKey = "PlayerInfo";
    private const string HandCardsKey = "HandCards";
    private const string EquipItemsKey = "EquipItems";
    private const string CampKey = "Camp";
    private const string CampSkillsKey = "CampSkills";
    private const string TaskInfoKey = "TaskInfo";
    private const string TaskDoneKey = "TaskDone";
    private const string ShopItemKey = "ShopItem_";
    private const string RiskShopKey = "RiskShopInfo";
    private const string RoguelikeKey = "Roguelike";
    private const string SevenDaySignKey = "SevenDaySign";
    private const string DayTickKey = "DayTick";
    private const string TimeStampKey = "TimeStamp_";
    private const string TimeRewardsKey = "TimeRewards";
    private const string GuideStepKey = "GuideStep";
    private const string CurrentPlotKey = "CurrentPlot";
    private const string RewardRoleKey = "CurrentRewardRole";

    private int guideStep;
    private bool deleted;

    /// <summary>
    /// 当前引导组内的步骤(内存)
    /// </summary>
    public int currentStep { get; set; }

    public SaveManager()
    {
        guideStep = ES3.Load<int>(GuideStepKey, -1);
        currentStep = guideStep;
    }

    private void Save<T>(string key, T value)
    {
        if (!deleted)
        {
            ES3.Save<T>(key, value);
        }
    }

    private T LoadOrNull<T>(string key) where T : class
    {
        return ES3.KeyExists(key) ? ES3.Load<T>(key) : null;
    }

    /// <summary>
    /// 注销: deletes the save file; this instance saves nothing afterwards.
    /// </summary>
    public void DeleteAll()
    {
        ES3.DeleteFile();
        deleted = true;
    }

    #region 玩家
    public PlayerInfo GetPlayerInfo()
    {
        return LoadOrNull<PlayerInfo>(PlayerInfoKey) ?? new PlayerInfo();
    }

    public void SavePlayerInfo(PlayerInfo info)
    {
        Save(PlayerInfoKey, info);
    }

    public long GetTimeStamp(string key)
    {
        return ES3.Load<long>(TimeStampKey + key, -1);
    }

    public void SetTimeStamp(string key, long seconds)
    {
        Save(TimeStampKey + key, seconds);
    }

    public long GetDayTick()
    {
        return ES3.Load<long>(DayTickKey, -1);
    }

    public void SaveNewDayTick(long zeroTime)
    {
        Save(DayTickKey, zeroTime);
    }
    #endregion

    #region 卡牌 英雄 营地
    public List<CardInfo> GetHandCards()
    {
        return LoadOrNull<List<CardInfo>>(HandCardsKey) ?? new List<CardInfo>();
    }

    public void SaveHandCards(List<CardInfo> cards)
    {
        Save(HandCardsKey, cards);
    }

    public List<EquipItemInfo> GetEquipItems()
    {
        return LoadOrNull<List<EquipItemInfo>>(EquipItemsKey) ?? new List<EquipItemInfo>();
    }

    public void SaveEquipItems(List<EquipItemInfo> items)
    {
        Save(EquipItemsKey, items);
    }

    public HeroEquipInfo GetHeroEquipInfo()
    {
        return new HeroEquipInfo();
    }

    public HeroInfo GetHeroInfo()
    {
        return new HeroInfo();
    }

    public CampInfo GetCamp()
    {
        return LoadOrNull<CampInfo>(CampKey) ?? new CampInfo();
    }

    public void SaveCamp(CampInfo camp)
    {
        Save(CampKey, camp);
    }

    public List<CampSkillInfo> GetCampSkillInfo()
    {
        return LoadOrNull<List<CampSkillInfo>>(CampSkillsKey);
    }

    public void SetCampSkillInfo(List<CampSkillInfo> infos)
    {
        Save(CampSkillsKey, infos);
    }
    #endregion

    #region 任务 商店
    public TaskInfo GetTaskInfo()
    {
        TaskInfo info = LoadOrNull<TaskInfo>(TaskInfoKey);
        if (info != null)
        {
            return info;
        }
        return ES3.Load<bool>(TaskDoneKey, false) ? null : new TaskInfo();
    }

    /// <summary>
    /// null = every task done
    /// </summary>
    public void SaveTaskInfo(TaskInfo info)
    {
        if (deleted)
        {
            return;
        }
        if (info == null)
        {
            ES3.DeleteKey(TaskInfoKey);
            ES3.Save<bool>(TaskDoneKey, true);
        }
        else
        {
            ES3.Save<TaskInfo>(TaskInfoKey, info);
            ES3.Save<bool>(TaskDoneKey, false);
        }
    }

    public ShopItemInfo GetShopItemInfo(int id)
    {
        ShopItemInfo info = LoadOrNull<ShopItemInfo>(ShopItemKey + id);
        if (info == null)
        {
            info = new ShopItemInfo();
            info.itemId = id;
        }
        return info;
    }

    public void SaveShopItemInfo(int id, ShopItemInfo info)
    {
        Save(ShopItemKey + id, info);
    }

    public RiskShopInfo GetRiskShopInfo()
    {
        return LoadOrNull<RiskShopInfo>(RiskShopKey) ?? new RiskShopInfo();
    }

    public void SetRiskShopInfo(RiskShopInfo info)
    {
        Save(RiskShopKey, info);
    }
    #endregion

    #region 冒险
    public RoguelikeModel GetRoguelike()
    {
        RoguelikeModel model = LoadOrNull<RoguelikeModel>(RoguelikeKey);
        if (model == null)
        {
            return new RoguelikeModel();
        }
        // the attribute picks point at their config row again
        foreach (var item in model.AllRoguelikeInfos)
        {
            Roguelike row;
            if (item.Value.type == 2 && Game.Trunk.ConfigMgr.RoguelikeData.RoguelikeDic.TryGetValue(item.Value.id, out row))
            {
                item.Value.roguelike = row;
            }
        }
        return model;
    }

    public void SaveRoguelike(RoguelikeModel model)
    {
        Save(RoguelikeKey, model);
    }
    #endregion

    #region 签到 挂机 剧情
    public bool GetSevenDaySign()
    {
        return ES3.Load<bool>(SevenDaySignKey, false);
    }

    public void SaveSevenDaySign(bool sign)
    {
        Save(SevenDaySignKey, sign);
    }

    public MathUtil.TimeRewardInfo GetTimeRewards()
    {
        return LoadOrNull<MathUtil.TimeRewardInfo>(TimeRewardsKey);
    }

    public void SaveTimeRewards(MathUtil.TimeRewardInfo info)
    {
        Save(TimeRewardsKey, info);
    }

    public int GetCurrentPlot()
    {
        return ES3.Load<int>(CurrentPlotKey, -1);
    }

    public void SetCurrentPlot(int passNode)
    {
        Save(CurrentPlotKey, passNode);
    }

    public int GetCurrentRewardRole()
    {
        return ES3.Load<int>(RewardRoleKey, -1);
    }

    public void SetCurrentRewardRole(int passNode)
    {
        Save(RewardRoleKey, passNode);
    }
    #endregion

    #region 新手引导
    public int GetGuideStep()
    {
        return guideStep;
    }

    public void SetGuideStep(int step, bool save = true)
    {
        currentStep = step;
        if (save)
        {
            guideStep = step;
            Save(GuideStepKey, step);
        }
    }
    #endregion
}
