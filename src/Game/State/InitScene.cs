/*
 * The scene GameState_HotUpdate loads once the resources are checked: it loads the config tables and
 * the player (a new player gets a user id), sends the login to BI and to the tracking SDK, holds the
 * player at the real-name check (UIRealName) until it has been passed once (PlayerPrefs "realName"
 * = 1), then closes UILoading and switches to the hall with the tab and isInit of InitSceneParam.
 */
using System;
using Game.Mgr;
using Game.UI;
using UnityEngine;

namespace Game.State
{
    public class InitSceneParam : SceneParam
    {
        public string tab;
        public bool isInit;

        public InitSceneParam(string tab, bool isInit)
        {
            this.tab = tab;
            this.isInit = isInit;
        }
    }

    public class InitScene : SceneBase
    {
        private const string RealNameKey = "realName";

        public override string SceneName()
        {
            return "Init";
        }

        public override void EnterScene(SceneParam sceneParam)
        {
            InitSceneParam param = sceneParam as InitSceneParam;
            Trunk.ConfigMgr.DownloadJsonsDone(() =>
            {
                LoadPlayer();
                Trunk.BIMgr.BIEnterGame(null);
                Trunk.LogEventMgr.Register_Event();
                CheckRealName(() =>
                {
                    Trunk.PanelMgr.Close("UILoading");
                    Trunk.GameStateMgr.SwitchGameState(HallStateParam.TYPE, new HallStateParam(param.tab, param.isInit));
                });
            });
        }

        private void LoadPlayer()
        {
            PlayerInfo info = Singleton<PlayerModel>.Ins.PlayerInfo;
            if (string.IsNullOrEmpty(info.userId))
            {
                info.userId = Guid.NewGuid().ToString("N");
                Trunk.SaveMgr.SavePlayerInfo(info);
            }
            Trunk.Roguelike = Trunk.SaveMgr.GetRoguelike();
        }

        /// <summary>
        /// Goes on only after the check was passed; the panel is opened again until it is.
        /// </summary>
        private void CheckRealName(Action next)
        {
            if (PlayerPrefs.GetInt(RealNameKey) == 1)
            {
                next();
                return;
            }
            Trunk.PanelMgr.Open<UIRealName>(new UIRealName.Param((passed) =>
            {
                if (passed)
                {
                    next();
                }
                else
                {
                    CheckRealName(next);
                }
            }), false);
        }
    }
}
