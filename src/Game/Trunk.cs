/*
 * The program's start and hub, the component on GameObject "Trunk" of the first scene. Awake puts
 * the managers on this object, keeps it across scene loads and builds the game-state machine; Start
 * enters GameState_Start. Everything else reaches the managers through the static members here.
 * CurrentTime is the wall clock's unix seconds at start plus the unscaled time run since,
 * currentZeroTime the local midnight of that day. The clock is saved when the app quits, and a start
 * goes on from there when that is later than the wall clock, so times saved in one start do not lie
 * in the future at the next.
 * ClearData (logout; the caller then reloads scene "Trunk") wipes the save and PlayerPrefs, stops
 * the timers, forgets the models and destroys this object and the pool root, so the reloaded
 * scene's Trunk starts a new player.
 */
using System;
using System.Threading;
using FSM;
using Game.Mgr;
using Game.State;
using UnityEngine;

namespace Game
{
    public class Trunk : MonoBehaviour
    {
        private static Trunk instance;
        private static long startUnixTime;
        private static float startRealtime;
        private static long zoneOffset;
        private const string ClockKey = "Clock";

        public static PanelManager PanelMgr { get; private set; }
        public static SaveManager SaveMgr { get; private set; }
        public static TimerManager TimerMgr { get; private set; }
        public static ConfigManager ConfigMgr { get; private set; }
        public static EventManager EventMgr { get; private set; }
        public static PoolManager PoolMgr { get; private set; }
        public static SoundManager SoundMgr { get; private set; }
        public static AdsManager AdsMgr { get; private set; }
        public static HttpManager HttpMgr { get; private set; }
        public static BIManager BIMgr { get; private set; }
        public static LogEventManager LogEventMgr { get; private set; }
        public static LCManager LCMgr { get; private set; }
        public static Game.Mgr.SceneManager SceneMgr { get; private set; }
        public static FSMStateManager GameStateMgr { get; private set; }

        /// <summary>
        /// 冒险进度 (set by InitScene from the save)
        /// </summary>
        public static RoguelikeModel Roguelike { get; set; }

        /// <summary>
        /// 挂机奖励解锁后回到大厅时提示
        /// </summary>
        public static bool HandUpGameTrigger { get; set; }

        /// <summary>
        /// The fight's FightManager while the game is in the fight state, else null.
        /// </summary>
        public static Fight.FightManager FightMgr
        {
            get
            {
                GameState_Fight fight = GameStateMgr?.GetCurrentState<GameState_Fight>();
                return fight?.FightMgr;
            }
        }

        /// <summary>
        /// 当前时间(秒)
        /// </summary>
        public static long CurrentTime
        {
            get { return startUnixTime + (long)(Time.realtimeSinceStartup - startRealtime); }
        }

        /// <summary>
        /// 今天0点的时间(秒)
        /// </summary>
        public static long currentZeroTime
        {
            get
            {
                long now = CurrentTime;
                long local = now + zoneOffset;
                return now - (((local % 86400) + 86400) % 86400);
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            instance = this;
            DontDestroyOnLoad(gameObject);
            Singleton.ClearAll();
            Roguelike = null;
            HandUpGameTrigger = false;

            startUnixTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            startRealtime = Time.realtimeSinceStartup;
            zoneOffset = (long)TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).TotalSeconds;
            AdsManager.MainThreadId = Thread.CurrentThread.ManagedThreadId;

            EventMgr = Add<EventManager>();
            EventMgr.Init();
            PanelMgr = Add<PanelManager>();
            PanelMgr.Init();
            PoolMgr = Add<PoolManager>();
            PoolMgr.Init();
            ConfigMgr = Add<ConfigManager>();
            SceneMgr = Add<Game.Mgr.SceneManager>();
            HttpMgr = Add<HttpManager>();
            BIMgr = Add<BIManager>();
            LogEventMgr = Add<LogEventManager>();
            LCMgr = Add<LCManager>();
            LCMgr.Init();

            TimerMgr = new TimerManager();
            SaveMgr = new SaveManager();
            startUnixTime = Math.Max(startUnixTime, SaveMgr.GetTimeStamp(ClockKey));
            SoundMgr = new SoundManager(gameObject);
            AdsMgr = Add<AdsManager>();

            GameStateMgr = new FSMStateManager(new FSMStateBase[]
            {
                new GameState_Start(),
                new GameState_HotUpdate(),
                new GameState_Hall(),
                new GameState_Fight()
            });
        }

        private void Start()
        {
            if (instance == this)
            {
                GameStateMgr.SwitchGameState(GameState_Start.TYPE);
            }
        }

        private void Update()
        {
            if (instance == this)
            {
                TimerMgr.Update(Time.deltaTime * 1000f);
                GameStateMgr.CurrentState?.Update();
            }
        }

        private void OnApplicationQuit()
        {
            if (instance == this)
            {
                SaveMgr.SetTimeStamp(ClockKey, CurrentTime);
            }
        }

        private T Add<T>() where T : Component
        {
            T component = GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }

        /// <summary>
        /// 大厅 -> 战斗
        /// </summary>
        public static void HallToGame(int chapterId, int node)
        {
            PanelMgr.Open("UILoading", null, true);
            if (chapterId != ChapterUtil.RiskChapterId) BIMgr.EnterGameAction(chapterId, node);
            GameStateMgr.SwitchGameState(FightStateParam.TYPE, new FightStateParam(chapterId, node));
        }

        /// <summary>
        /// 战斗 -> 大厅; reason is the end tag ("WinEnd", "FailEnd", "" from the adventure), logged
        /// only: FightManager.Clear sends the fight's end report itself.
        /// </summary>
        public static void GameToHall(string tab, string reason)
        {
            Debug.Log($"GameToHall {tab} {reason}");
            GameStateMgr.SwitchGameState(HallStateParam.TYPE, new HallStateParam(tab));
        }

        /// <summary>
        /// 重新开始当前关卡: costs the energy of entering it, as OnClickEnterChapter
        /// </summary>
        public static void RestartGame()
        {
            if (Singleton<PlayerModel>.Ins.UpdateEnergy(-StaticConfig.CostEnergy))
            {
                GameStateMgr.GetCurrentState<GameState_Fight>()?.RestartGame();
            }
            else
            {
                PanelMgr.Open<Game.UI.UITip>(new Game.UI.UITip.Param("体力值不足..."));
            }
        }

        /// <summary>
        /// 注销: the caller then reloads scene "Trunk", whose new Trunk starts a new player.
        /// </summary>
        public static void ClearData()
        {
            SaveMgr.DeleteAll();
            PlayerPrefs.DeleteAll();
            TimerMgr.ClearAll();
            Singleton.ClearAll();
            ResCache.Clear();
            Roguelike = null;
            HandUpGameTrigger = false;
            Time.timeScale = 1;
            SoundMgr.StopMusic();

            GameObject poolRoot = GameObject.Find("PoolManager");
            if (poolRoot != null)
            {
                Destroy(poolRoot);
            }
            if (instance != null)
            {
                instance.gameObject.name = "Trunk(cleared)";
                Destroy(instance.gameObject);
                instance = null;
            }
        }
    }
}
