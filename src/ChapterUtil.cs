/*
 * Levels by chapter. ChapterDic maps chapter id -> (level -> ChapterModel), built once from the
 * ChapterLevel rows, one entry per Chapter row. Adventure stages (ChapterRisk, fought as chapter
 * 2001) are built on request.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChapterUtil : Singleton<ChapterUtil>
{
    public const int RiskChapterId = 2001;

    public Dictionary<int, Dictionary<int, ChapterModel>> ChapterDic;

    protected override void Init()
    {
        base.Init();
        ChapterDic = new Dictionary<int, Dictionary<int, ChapterModel>>();
        foreach (var chapter in Game.Trunk.ConfigMgr.ChapterData.Chapter)
        {
            ChapterDic[chapter.ID] = new Dictionary<int, ChapterModel>();
        }
        foreach (var level in Game.Trunk.ConfigMgr.ChapterLevelData.ChapterLevel)
        {
            ChapterDic[level.Chapter][level.Level] = new ChapterModel
            {
                ID = level.ID,
                Chapter = level.Chapter,
                backImg = level.backImg,
                TotalTime = level.TotalTime,
                bossId = level.bossId,
                blood = level.blood,
                attack = level.attack,
                summoner = level.summoner,
                summoncd = level.summoncd,
                summonlv = level.summonlv,
                Rate = level.Rate,
                rewardIds = level.rewardIds,
                rewardValues = level.rewardValues,
                extraParam1 = level.extraParam1
            };
        }
    }

    /// <summary>
    /// 章节关卡 (chapterId, level); null when the table has no such level
    /// </summary>
    public ChapterModel GetChapterLevelModel(int chapterId, int node)
    {
        Dictionary<int, ChapterModel> levels;
        ChapterModel model;
        if (ChapterDic.TryGetValue(chapterId, out levels) && levels.TryGetValue(node, out model))
        {
            return model;
        }
        Debug.LogError(string.Format("{0}-{1}_关卡配置不存在！", chapterId, node));
        return null;
    }

    /// <summary>
    /// 冒险关卡 (stage id of ChapterRisk); null when the table has no such stage
    /// </summary>
    public ChapterModel GetChapterRiskModel(int node)
    {
        ChapterRisk risk;
        if (!Game.Trunk.ConfigMgr.ChapterRiskData.ChapterRiskDic.TryGetValue(node, out risk))
        {
            Debug.LogError(string.Format("{0}_冒险配置不存在！", node));
            return null;
        }
        return new ChapterModel
        {
            ID = risk.ID,
            Chapter = RiskChapterId,
            backImg = risk.backImg,
            TotalTime = risk.TotalTime,
            bossId = risk.bossId,
            blood = risk.blood,
            attack = risk.attack,
            summoner = risk.summoner,
            summoncd = risk.summoncd,
            summonlv = risk.summonlv,
            Rate = risk.Rate,
            rewardIds = risk.rewardIds,
            rewardValues = risk.rewardValues,
            extraParam1 = risk.extraParam1
        };
    }
}
