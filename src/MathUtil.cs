/*
 * Random picks, number display, fight power and idle rewards.
 * - GetOdds: an index picked with probability weight/total; all-zero weights pick evenly.
 * - Fight power: a soldier is worth 100 x quality x level, a body with attack and blood (camp,
 *   hero, boss) attack + blood / 5.
 * - Idle rewards (the TimeReward row of the player's PassedChapter), from the "TimeReward" stamp up
 *   to MaxTime seconds: each minute gives Values[i] of Items[i] with ItemWeight[i]/1000 chance, at
 *   most MaxValues[i] kept. Items 10001-10003 are currencies, other ids equipment (one entry a
 *   piece). Counted rewards stay saved (SaveManager.SaveTimeRewards) until claimed.
 */
using System;
using System.Collections.Generic;
using Game.Util;
using UnityEngine;

/// <summary>
/// Static helpers for fight power, random equipment and idle rewards; all randomness comes from
/// UnityEngine.Random, mostly through GetOdds. The idle path runs GetChapterReward, then
/// GetMaxRewardTime, then AddChapterReward. It reads the saved TimeRewardInfo and the "TimeReward"
/// stamp from SaveMgr and writes the grown list back, so a repeated call adds only minutes not yet
/// counted. Total fight power adds the camp, every fight card and, once the hero is unlocked, the
/// hero's totals.
/// </summary>
public static class MathUtil
{
    /// <summary>
    /// 挂机奖励(存档)
    /// </summary>
    public class TimeReward
    {
        /// <summary>
        /// RewardValue is a currency amount, or 1 for one piece of equipment.
        /// </summary>
        public int RewardId;
        public int RewardValue;
        public int RewardQuality;
    }

    /// <summary>
    /// 已计算的挂机奖励: RewardTime = the time (s) counted up to
    /// </summary>
    public class TimeRewardInfo
    {
        /// <summary>
        /// Absolute seconds on the same clock as the stamp; a new record starts at 0, so the stamp
        /// takes over as the start.
        /// </summary>
        public long RewardTime;
        public List<TimeReward> TimeRewards = new List<TimeReward>();
    }

    /// <summary>
    /// 挂机结果: RewardStamp = seconds since the idle time started
    /// </summary>
    public class ChapterRewardInfo
    {
        public List<TimeReward> TimeRewards;
        public long RewardStamp;
    }

    private const string TimeRewardStamp = "TimeReward";
    private static readonly string[] Units = new string[] { "", "K", "M", "B", "T", "Q" };

    /// <summary>
    /// 按权重随机,返回下标
    /// </summary>
    public static int GetOdds(int[] weights)
    {
        int total = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            total += weights[i];
        }
        if (total <= 0)
        {
            return UnityEngine.Random.Range(0, weights.Length);
        }
        // With weights {1,3}, total is 4 and value is 0-3: 0 goes below zero at index 0, while 1-3
        // go below zero at index 1, giving chances of 1/4 and 3/4.
        int value = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < weights.Length; i++)
        {
            value -= weights[i];
            if (value < 0)
            {
                return i;
            }
        }
        return weights.Length - 1;
    }

    /// <summary>
    /// 1234 -> 1.23K
    /// </summary>
    public static string ConvertToKMBTQ(this int value)
    {
        double v = value;
        int unit = 0;
        // 1234567 becomes 1.234567 at unit 2, is truncated to 1.23 and gives "1.23M". Truncation
        // means 1999 shows as "1.99K"; values under 1000 print unchanged.
        while (Math.Abs(v) >= 1000 && unit < Units.Length - 1)
        {
            v /= 1000;
            unit++;
        }
        if (unit == 0)
        {
            return value.ToString();
        }
        return (Math.Truncate(v * 100) / 100).ToString("0.##") + Units[unit];
    }

    #region 战力
    public static int GetSoliderFight(int lv, int quality)
    {
        // Max(1, …) keeps a level or quality of 0 from zeroing the result: quality 3 at level 2
        // gives 600.
        return 100 * Mathf.Max(1, quality) * Mathf.Max(1, lv);
    }

    public static int GetSoliderFight(CardInfo info)
    {
        return GetSoliderFight(info.Lv, info.Card.Quality);
    }

    private static int GetBodyFight(int attack, int blood)
    {
        // Integer division: blood 1234 adds 246.
        return attack + blood / 5;
    }

    public static int GetCampFight()
    {
        CampInfo camp = CampModel.Ins.CampInfo;
        return GetBodyFight(camp.Attack, camp.Blood);
    }

    public static int GetTotalFight()
    {
        int fight = GetCampFight();
        foreach (var info in HoldCardModel.Ins.FightCards)
        {
            fight += GetSoliderFight(info);
        }
        if (!SysUtil.Ins.HeroLock)
        {
            // Refreshed first, so the current equipment counts in the totals.
            HeroModel.Ins.RefreshHeroTotalAttribute();
            fight += GetBodyFight(HeroModel.Ins.HeroTotalAttribute.CurAttack, HeroModel.Ins.HeroTotalAttribute.CurBlood);
        }
        return fight;
    }

    /// <summary>
    /// 推荐战力
    /// </summary>
    public static int GetChapterFight(int chapterId, int node)
    {
        ChapterModel model = ChapterUtil.Ins.GetChapterLevelModel(chapterId, node);
        if (model == null)
        {
            return 0;
        }
        int fight = 0;
        if (model.summoner != null)
        {
            for (int i = 0; i < model.summoner.Length; i++)
            {
                // summonlv[i] is the level of summoner[i]; the two arrays are read in step.
                fight += GetSoliderFight(model.summonlv[i], Game.Trunk.ConfigMgr.GetSoliderM(model.summoner[i]).Quality);
            }
        }
        if (model.Rate > 0)
        {
            // Only the soldier part is scaled and rounded up: 600 at Rate 1.5 gives 900. The boss
            // is added afterwards unscaled.
            fight = Mathf.CeilToInt(fight * model.Rate);
        }
        if (model.bossId != 0)
        {
            fight += GetBodyFight(model.attack, model.blood);
        }
        return fight;
    }
    #endregion

    #region 装备
    /// <summary>
    /// 随机count件装备(按Equip.Odds),品质取配置
    /// </summary>
    public static List<EquipItemInfo> GetEquipItemInfo(int count)
    {
        return GetEquips(count, -1);
    }

    /// <summary>
    /// 随机count件指定品质的装备
    /// </summary>
    public static List<EquipItemInfo> GetEquipItemInfoWithQuality(int count, int quality)
    {
        return GetEquips(count, quality);
    }

    private static List<EquipItemInfo> GetEquips(int count, int quality)
    {
        Equip[] equips = Game.Trunk.ConfigMgr.EquipData.Equip;
        int[] odds = new int[equips.Length];
        for (int i = 0; i < equips.Length; i++)
        {
            odds[i] = equips[i].Odds;
        }
        List<EquipItemInfo> result = new List<EquipItemInfo>();
        for (int i = 0; i < count; i++)
        {
            // Each pick is independent, so the same equipment can come up more than once.
            Equip cfg = equips[GetOdds(odds)];
            EquipItemInfo info = new EquipItemInfo();
            info.EquipType = (EHeroEquipType)cfg.EquipType;
            // The last two digits of the ID: 30512 gives 12.
            info.EquuipId = cfg.ID % 100;
            info.ID = cfg.ID;
            info.Quality = quality > 0 ? quality : cfg.Quaility;
            result.Add(info);
        }
        return result;
    }

    #endregion

    #region 挂机奖励
    private static global::TimeReward GetTimeRewardRow(int chapter)
    {
        global::TimeReward row;
        Game.Trunk.ConfigMgr.TimeRewardData.TimeRewardDic.TryGetValue(chapter, out row);
        return row;
    }

    /// <summary>
    /// 挂机时间上限(秒)
    /// </summary>
    public static long GetMaxRewardTime(long seconds)
    {
        global::TimeReward row = GetTimeRewardRow(PlayerModel.Ins.PlayerInfo.PassedChapter);
        if (row == null)
        {
            return seconds;
        }
        // Without a row for the chapter, the elapsed time is not capped.
        return Math.Min(seconds, row.MaxTime);
    }

    /// <summary>
    /// 章节chapter挂机hours小时的奖励
    /// </summary>
    public static List<TimeReward> GetChapterRewardOne(int chapter, float hours)
    {
        List<TimeReward> rewards = new List<TimeReward>();
        // Hours are floored to whole minutes: 1.5 gives 90.
        AddChapterReward(rewards, chapter, Mathf.FloorToInt(hours * 60));
        return rewards;
    }

    /// <summary>
    /// 计算并保存挂机奖励
    /// </summary>
    public static ChapterRewardInfo GetChapterReward()
    {
        var saveMgr = Game.Trunk.SaveMgr;
        ChapterRewardInfo result = new ChapterRewardInfo();
        TimeRewardInfo saved = saveMgr.GetTimeRewards() ?? new TimeRewardInfo();
        // The saved list itself is returned, so rewards added below show up in the result.
        result.TimeRewards = saved.TimeRewards;

        long stamp = saveMgr.GetTimeStamp(TimeRewardStamp);
        if (stamp < 0)
        {
            // A negative stamp means it was never set: only saved rewards come back, with
            // RewardStamp 0.
            return result;
        }
        long now = TimerUtil.GetNowSeconds();
        result.RewardStamp = Math.Max(0, now - stamp);

        // Example: stamp 0, MaxTime 3600, now 5000 and RewardTime 1200 give to = 3600 and 40
        // minutes, and RewardTime becomes 3600. A later call then adds nothing until a new stamp
        // is set.
        long from = Math.Max(saved.RewardTime, stamp);
        long to = stamp + GetMaxRewardTime(result.RewardStamp);
        int minutes = (int)((to - from) / 60);
        if (minutes > 0)
        {
            AddChapterReward(saved.TimeRewards, PlayerModel.Ins.PlayerInfo.PassedChapter, minutes);
            // Only whole minutes advance RewardTime, so leftover seconds count next time: from 0
            // to 150 gives 2 minutes and RewardTime 120.
            saved.RewardTime = from + minutes * 60L;
            saveMgr.SaveTimeRewards(saved);
        }
        return result;
    }

    private static void AddChapterReward(List<TimeReward> rewards, int chapter, int minutes)
    {
        global::TimeReward row = GetTimeRewardRow(chapter);
        if (row == null || minutes <= 0)
        {
            return;
        }
        for (int i = 0; i < row.Items.Length; i++)
        {
            int id = row.Items[i];
            // The amount or piece count already held for this id, so MaxValues caps the running
            // total and not each call.
            int had = 0;
            foreach (var r in rewards)
            {
                if (r.RewardId == id)
                {
                    had += r.RewardValue;
                }
            }
            // each minute gives Values[i] with ItemWeight[i]/1000 chance
            int add = 0;
            for (int m = 0; m < minutes; m++)
            {
                // Range(0, 1000) gives 0-999, so weight 1000 always hits, weight 0 never does, and
                // 250 hits a quarter of the minutes.
                if (UnityEngine.Random.Range(0, 1000) < row.ItemWeight[i])
                {
                    add += row.Values[i];
                }
            }
            // With MaxValues 100, 90 held and 30 rolled, 10 are added; nothing is added once the
            // cap is reached.
            add = Mathf.Min(add, row.MaxValues[i] - had);
            if (add <= 0)
            {
                continue;
            }
            if (id >= 10001 && id <= 10003)
            {
                // Currencies stack in one entry per id, whose quality comes from the Item table.
                TimeReward reward = rewards.Find(a => a.RewardId == id);
                if (reward == null)
                {
                    reward = new TimeReward();
                    reward.RewardId = id;
                    reward.RewardQuality = Game.Trunk.ConfigMgr.ItemData.ItemDic[id].Item_Quality;
                    rewards.Add(reward);
                }
                reward.RewardValue += add;
            }
            else
            {
                int quality = Game.Trunk.ConfigMgr.GetEquip(id).Quaility;
                // Equipment adds one entry per piece, each with value 1 and the configured
                // quality.
                for (int n = 0; n < add; n++)
                {
                    TimeReward reward = new TimeReward();
                    reward.RewardId = id;
                    reward.RewardValue = 1;
                    reward.RewardQuality = quality;
                    rewards.Add(reward);
                }
            }
        }
    }
    #endregion
}
