/*
 * Tracks which game systems are unlocked, using the unlock config keyed by system id. Unlock
 * values encode progress as chapter*100+node, so they compare directly with the player's passed
 * chapter and node.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SysUtil : Singleton<SysUtil>
{
    Dictionary<int, SysUnlock> SysUnlockDic = new Dictionary<int, SysUnlock>();

    public List<int> LockSys = new List<int>();

    public bool HeroLock;
    public bool CampLock;
    public bool HandUpLock;

    protected override void Init()
    {
        base.Init();

        this.SysUnlockDic = Game.Trunk.ConfigMgr.SysUnlockData.SysUnlock.ToDictionary(unlock => unlock.Sys_Id);

        HandUpLock = false;
        // Hero features stay locked until the passed chapter reaches 1004.
        HeroLock = PlayerModel.Ins.PlayerInfo.PassedChapter < 1004; // from the progress, for the readers before the chapter tab
        CampLock = !GetSysUnlock((int)ESysCode.Camp);
    }

    /// <summary>
    /// Brings LockSys in line with current progress, adding locked ids and removing unlocked ones
    /// without duplicates.
    /// </summary>
    public void Create()
    {
        foreach (var item in SysUnlockDic)
        {
            if (!GetSysUnlock(item.Key))
            {
                if (!LockSys.Contains(item.Key))
                {
                    LockSys.Add(item.Key);
                }
            }
            else
            {
                if (LockSys.Contains(item.Key))
                {
                    LockSys.Remove(item.Key);
                }
            }
        }
    }

    /// <summary>
    /// Unknown ids and any non-zero Condition count as unlocked. With Condition 0, a requirement of
    /// chapter 1003 node 5 (100305) is still locked at progress 1002-10 (100210).
    /// </summary>
    public bool GetSysUnlock(int sysId)
    {
        SysUnlock unlock = GetCondition(sysId);

        if (unlock == null)
        {
            return true;
        }

        if (unlock.Condition != 0)
        {
            return true;
        }

        if (PlayerModel.Ins.PlayerInfo.PassedChapter * 100 + PlayerModel.Ins.PlayerInfo.PassedChapterNode < unlock.Condition_Value)
        {
            return false;
        }
        return true;
    }

    public SysUnlock GetCondition(int sysId)
    {
        SysUnlock unlock = null;

        SysUnlockDic.TryGetValue(sysId, out unlock);

        return unlock;
    }

    public string GetConditionDesc(int sysId)
    {
        SysUnlock unlock = GetCondition(sysId);
        string str = "";

        if (unlock != null && unlock.Condition == 0)
        {
            // The display chapter drops the 1000 offset, so 100305 shows as 3-5.
            int chapter = unlock.Condition_Value / 100 - 1000;
            int chapterNode = unlock.Condition_Value % 100;
            str = string.Format("通关{0}-{1}解锁", chapter, chapterNode);
        }
        return str;
    }
}
