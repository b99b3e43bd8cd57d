/*
 * Holds roguelike run progress: the chosen entries keyed by id, the passed chapter and the summed
 * attribute bonuses. Each choice raises an existing entry's count or adds a new entry.
 * RefreshAttribute then recomputes the totals from the type 2 entries, and the model is saved. A
 * new or reset model starts with entry 1003 of type 1 and chapter 1.
 */
using Fight;
using Game.UI;
using System.Collections.Generic;
using UnityEngine;

public class RoguelikeModel
{
    public int PassedChapterId;
    public int TotalHit;
    public int TotalShield;
    public int TotalMaxBlood;
    public int TotalMoveSpeed;
    public Dictionary<int/*idtype(idx 0~999 type 0过桥怪物 1战斗小兵 2属性buff 3全局buff*/, RoguelikeInfoData> AllRoguelikeInfos = new Dictionary<int, RoguelikeInfoData>();
    public RoguelikeModel()
    {
        AllRoguelikeInfos.Clear();
        AllRoguelikeInfos.Add(1003, new RoguelikeInfoData(1003, 1));
        PassedChapterId = 1;
    }
    public void Reset()
    {
        AllRoguelikeInfos.Clear();
        AllRoguelikeInfos.Add(1003, new RoguelikeInfoData(1003, 1));
        PassedChapterId = 1;
        RefreshAttribute();
        Game.Trunk.SaveMgr.SaveRoguelike(this);
    }
    public int GetRoguelikeSoliderLv(int id)
    {
        // A held card's level is used first; otherwise the configured card level applies.
        var card = Singleton<HoldCardModel>.Ins.HoldCards.Find(a => a.Id == id);
        if (card != null)
        {
            return card.Lv;
        }
        return Game.Trunk.ConfigMgr.GetCard(id).Level;
    }
    public void SetChosed(List<ChoseRoguelikeInfo> choses)
    {
        for (int i = 0; i < choses.Count; i++)
        {
            var item = choses[i];
            RoguelikeInfoData data = null;
            // A repeated choice bumps the count; for example, choosing id 2005 twice leaves one
            // entry with count 2.
            if (AllRoguelikeInfos.TryGetValue(item.id, out data) && item != null)
            {
                data.count += 1;
            }
            else
            {
                // New entries start at count 1 through the constructor, which also loads the
                // config record for type 2.
                data = new RoguelikeInfoData(item.id, item.type);
                AllRoguelikeInfos.Add(item.id, data);
            }
        }
        RefreshAttribute();
        Game.Trunk.SaveMgr.SaveRoguelike(this);
    }

    public void RefreshAttribute()
    {
        TotalHit = 0;
        TotalShield = 0;
        TotalMaxBlood = 0;
        TotalMoveSpeed = 0;

        foreach (var item in AllRoguelikeInfos)
        {
            if (item.Value.type == 2)
            {
                // Types outside these four cases add nothing to the totals.
                switch ((ERoguelikeType)item.Value.roguelike.roguetype)
                {
                    case ERoguelikeType.Hit:
                        TotalHit += item.Value.GetRoguelikeValue();
                        break;
                    case ERoguelikeType.Shield:
                        TotalShield += item.Value.GetRoguelikeValue();
                        break;
                    case ERoguelikeType.MaxBlood:
                        TotalMaxBlood += item.Value.GetRoguelikeValue();
                        break;
                    case ERoguelikeType.MoveSpeed:
                        TotalMoveSpeed += item.Value.GetRoguelikeValue();
                        break;
                }
            }
        }
    }
}

public class RoguelikeInfoData
{
    public int id;
    public int type;
    public int count;
    public Roguelike roguelike;
    public RoguelikeInfoData(int id, int type)
    {
        this.id = id;
        this.type = type;
        count = 1;
        if (this.type == 2)
        {
            // Only type 2 entries get a config record, which GetRoguelikeValue reads.
            roguelike = Game.Trunk.ConfigMgr.RoguelikeData.RoguelikeDic[id];
        }
    }
    public RoguelikeInfoData()
    {

    }
    public int GetRoguelikeValue()
    {
        // The bonus grows by addValue per pick, capped at maxValue; for example, add 5, max 12 and
        // count 3 give min(12, 15) = 12.
        return Mathf.Min(roguelike.maxValue, roguelike.addValue * count);
    }
}
