/// <summary>
/// Starts a roguelike run fight. It sets the state to Game at once and plays fight music. Each type
/// 1 entry is then summoned count times, at the level looked up for its id modulo 1000; for
/// example, id 1003 looks up card 3. Finally it frames the blue camp and opens the roguelike list
/// panel.
/// </summary>
public class FightRisk : FightBase
{
    public override void Enter(ChapterModel model)
    {
        FightModel = model;
        Fight.FightManager.Instance.FightState = Fight.EFightState.Game;
        Game.Trunk.SoundMgr.PlaySound("bgm_fight");
        foreach (var item in Game.Trunk.Roguelike.AllRoguelikeInfos)
        {
            if (item.Value.type == 1)
            {
                for (int i = 0; i < item.Value.count; i++)
                {
                    Fight.FightManager.Instance.SummonSolider(item.Key, Game.Trunk.Roguelike.GetRoguelikeSoliderLv(item.Value.id % 1000));
                }
            }
        }

        Fight.FightManager.Instance.CameraCtrl.SetCameraTarget(Fight.FightManager.Instance.CampCtrl.BlueCamp.View.Target, 2f);
        Game.Trunk.PanelMgr.Open<Game.UI.UIRoguelikeList>();
    }

    public override void Exit()
    {
    }

    public override void Update()
    {
    }
}
