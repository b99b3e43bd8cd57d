/*
 * Answers red-dot checks: the seven-day flag comes straight from save, and the monster dot is on
 * when any monster's reward is unclaimed, and off for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.UI;

public class RedPointMode : Singleton<RedPointMode>
{
    public bool RefreshSevenRedPoint()
    {
        return Game.Trunk.SaveMgr.GetSevenDaySign();
    }
    public bool RefreshMonsterHandRedPoint()
    {
        List<HandMonsterModel> list = HandMonsterUtil.Ins.MonsterList;
        bool result = false;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].GetReward)
            {
               result = true;
                break;
            }
        }
        return result;
    }
}
