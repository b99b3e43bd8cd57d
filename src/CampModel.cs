/*
 * Loads the camp record from save on init; LvUpCamp adds one level, grows attack and blood by a
 * floored tenth (attack 55 gains 5 and becomes 60), then saves it back.
 */
using UnityEngine;

/// <summary>
/// 玩家营地数据管理
/// </summary>
public class CampModel : Singleton<CampModel>
{
    public CampInfo CampInfo;


    protected override void Init()
    {
        base.Init();
        //营地初始化
        this.CampInfo = Game.Trunk.SaveMgr.GetCamp();
    }

    public void LvUpCamp()
    {
        this.CampInfo.Level++;
        this.CampInfo.Attack = this.CampInfo.Attack + Mathf.FloorToInt(this.CampInfo.Attack * 0.1f);
        this.CampInfo.Blood = this.CampInfo.Blood + Mathf.FloorToInt(this.CampInfo.Blood * 0.1f);
        Game.Trunk.SaveMgr.SaveCamp(this.CampInfo);
    }
}
