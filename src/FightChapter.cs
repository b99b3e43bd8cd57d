/*
 * Starts a normal chapter fight. When the guide step is -1, it gives 30 stars, plays fight music,
 * spawns a guide effect and frames the blue camp. Otherwise it gives 10 stars, shows a warning
 * panel with sound and frames the red camp. Two seconds later it closes the warning and sets the
 * fight state to Game, first opening a monster detail panel when the chapter names a monster that
 * GetMonster accepts. Exit closes the warning and clears the pending timer.
 */
using Fight;
using UnityEngine;

public class FightChapter : FightBase
{
    /// <summary>
    /// Handle of the two-second start timer; Exit clears it so the callback cannot run after the
    /// fight is left.
    /// </summary>
    private int fightStartTimer;

    public override void Enter(ChapterModel model)
    {
        FightModel = model;
        if (model.extraParam1 != null && model.extraParam1.Length > 0)
        {
            if (model.Chapter == 1001)
            {
                // For chapter 1001, GetMonster is called on the first extra parameter at entry,
                // and its result is ignored.
                Singleton<HandMonsterUtil>.Ins.GetMonster(model.extraParam1[0]);
            }
        }
        if (Game.Trunk.SaveMgr.GetGuideStep() == -1)
        {
            Game.Trunk.SoundMgr.PlaySound("bgm_fight");
            Fight.FightManager.Instance.CameraCtrl.SetCameraTarget(Fight.FightManager.Instance.CampCtrl.BlueCamp.View.Target, 2f);

            // The effect is parented under the third child of the fight manager's third child, so
            // its placement depends on that hierarchy order.
            GameObject guideEff = GameObject.Instantiate(ResCache.Get<GameObject>("Solider1002Guide"), FightManager.Instance.transform.GetChild(2).GetChild(2));
            guideEff.transform.localPosition = new Vector3(6.23f, 3.38f, 3.38f);
            guideEff.SetActive(true);

            FightManager.Instance.InitStars = 30;
            FightManager.Instance.CurrentStarsTemp = 30;
            FightManager.Instance.CurrentStars = Mathf.FloorToInt(FightManager.Instance.CurrentStarsTemp);
        }
        else
        {
            FightManager.Instance.InitStars = 10;
            //播放霓虹闪烁灯光音效
            Game.Trunk.SoundMgr.PlaySound("waring");
            Game.Trunk.PanelMgr.Open<UIWaring>();

            FightManager.Instance.CurrentStars = FightManager.Instance.InitStars;
            FightManager.Instance.CurrentStarsTemp = 10;

            // The delay is 2000 ms. In this branch, the state becomes Game only inside this
            // callback or inside the callback handed to the monster detail panel.
            fightStartTimer = Game.Trunk.TimerMgr.DoOnce(2000, () =>
             {
                 Game.Trunk.PanelMgr.Close<UIWaring>();

                 // -1 means there is no monster; it fails the positive check, so the fight starts
                 // straight away.
                 int monsterId = model.extraParam1 != null && model.extraParam1.Length > 0 ? model.extraParam1[0] : -1;
                 if (monsterId > 0 && Singleton<HandMonsterUtil>.Ins.GetMonster(monsterId))
                 {
                     Game.Trunk.PanelMgr.Open<Game.UI.UIMonsterDetail>(new Game.UI.UIMonsterDetail.Param(monsterId, () =>
                     {
                         Game.Trunk.SoundMgr.PlaySound("bgm_fight");
                         FightManager.Instance.FightState = EFightState.Game;
                     }));
                 }
                 else
                 {
                     Game.Trunk.SoundMgr.PlaySound("bgm_fight");
                     FightManager.Instance.FightState = EFightState.Game;
                 }
             });
            FightManager.Instance.CameraCtrl.SetCameraTarget(Fight.FightManager.Instance.CampCtrl.RedCamp.View.Target, 2f);
        }
    }

    public override void Exit()
    {
        Game.Trunk.PanelMgr.Close<UIWaring>();
        Game.Trunk.TimerMgr.ClearTimer(fightStartTimer);
    }

    public override void Update()
    {
    }
}
