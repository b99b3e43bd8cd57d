/*
 * The monster collection: the monsters met in fights, in the order met, saved with Easy Save under
 * its own key. GetMonster records a monster and says whether it was met for the first time.
 */
using System.Collections.Generic;

public class HandMonsterUtil : Singleton<HandMonsterUtil>
{
    private const string SaveKey = "HandMonsters";

    public List<HandMonsterModel> MonsterList;

    protected override void Init()
    {
        base.Init();
        MonsterList = ES3.Load<List<HandMonsterModel>>(SaveKey, new List<HandMonsterModel>());
    }

    /// <summary>
    /// 记录遇到的怪物,第一次遇到返回true
    /// </summary>
    public bool GetMonster(int monsterId)
    {
        if (MonsterList.Find(a => a.ID == monsterId) != null)
        {
            return false;
        }
        HandMonsterModel model = new HandMonsterModel();
        model.ID = monsterId;
        model.GetReward = false;
        MonsterList.Add(model);
        Save();
        Game.Trunk.EventMgr.EventTrigger(ClientEventCode.OnGetHandMonster);
        return true;
    }

    public void Save()
    {
        ES3.Save<List<HandMonsterModel>>(SaveKey, MonsterList);
    }
}
