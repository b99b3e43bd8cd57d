/*
 * Runs one battle scene as a singleton MonoBehaviour that sets Instance in Awake. CreateFight
 * loads the chapter or roguelike stage model, picks the fight type, builds both camps, the fight
 * and the global skill controller, and resets the clock and revive count. Update drives the state
 * machine: Ready becomes Game, and in Game it ticks skills, time, camps, camera and star income,
 * and fails the fight on timeout. The RefreshGameState event and the timeout both go through
 * OnRefreshGameState. It offers one revive in chapter fights, then OnShowGameResult grants rewards
 * and progress or chains the next roguelike stage by calling CreateFight again. Skill timers are
 * registered per ID in two pools that Clear empties.
 */
using Game;
using Game.UI;
using Game.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static SaveManager;

namespace Fight
{
    public class FightManager : MonoBehaviour
    {
        [HideInInspector] public EFightState FightState;
        public SpriteRenderer ChapterBG;
        public CameraCtrl CameraCtrl;
        public CampCtrl CampCtrl;
        public GlobalSkillCtrl SkillCtrl;
        public int ChapterId { get; private set; }
        /// <summary>
        /// In chapter fights this is the level node. In risk fights it is the stage number, which
        /// OnShowGameResult advances after each win.
        /// </summary>
        public int ChapterLevelId { get; private set; }
        public ChapterModel ChapterModel;
        
        public Transform DownEffectCont;
        public Transform UpEffectCont;
        public EFightType FightType;
        public static FightManager Instance;
        /// <summary>
        /// A new FightRisk or FightChapter is made by each CreateFight. Exit is called from Clear,
        /// OnDestroy and before the next roguelike stage is built.
        /// </summary>
        private FightBase Fight;
        /// <summary>
        /// Seconds spent in the Game state. It gates the red camp's start and camp updates at 2
        /// seconds, is broadcast with the stars, and fails the fight once it reaches
        /// ChapterModel.TotalTime.
        /// </summary>
        private float _lastTime;
        //作弊器沿用
        private int ReBornTime = 0;
        /// <summary>
        /// Revives used in this fight. Only while it is 0 does a chapter failure offer the UIReset
        /// panel. It is also reported in Clear and on the failure panel.
        /// </summary>
        private int ReBornCount = 0;
        /// <summary>
        /// Stars added on each star tick.
        /// </summary>
        private int GrowStarSpeed = 1;
        //随时间增长速度
        public float StartMulti = 1;
        /// <summary>
        /// A star tick lasts interval / StartMulti seconds: 0.5 s at multiplier 1, and 0.25 s at
        /// multiplier 2.
        /// </summary>
        private float interval = 0.5f;
        /// <summary>
        /// Sets up a new fight for a chapter and node, or for a roguelike stage when chapterId is
        /// the risk chapter. It is also called again between roguelike stages after the previous
        /// stage's fight and camps are torn down.
        /// </summary>
        public void CreateFight(int chapterId, int node, Action completeCallBack)
        {
            // Starting at -1 makes the first GetSoliderID of the fight return 0.
            SoliderID = -1;
            if (chapterId == ChapterUtil.RiskChapterId)
            {
                ChapterModel = Singleton<ChapterUtil>.Ins.GetChapterRiskModel(node);
            }
            else
            {
                ChapterModel = Singleton<ChapterUtil>.Ins.GetChapterLevelModel(chapterId, node);
            }
            // Chapter id 9999 selects the GM type, which later closes the GM panel on destroy and
            // shares the chapter win path.
            if(chapterId==9999)
            {
                FightType = EFightType.GM;
            }
            else if(chapterId==ChapterUtil.RiskChapterId)
            {
                FightType = EFightType.Risk;
            }
            else
            {
                FightType = EFightType.Fight;
            }

            this.ChapterId = chapterId;
            this.ChapterLevelId = node;
            this.ChapterBG.sprite = ResLoad.GetSprite("ChapterAtlas", ChapterModel.backImg);
            // The callback runs after the background is set but before the camps, the Fight object
            // and SkillCtrl exist.
            if (completeCallBack != null) completeCallBack.Invoke();
            CreateCamp();
            if (FightType == EFightType.Risk)
            {
                Fight = new FightRisk();
                Fight.Enter(ChapterModel);
            }
            else
            {
                Fight = new FightChapter();
                Fight.Enter(ChapterModel);
                // Only non-risk fights reset stars to InitStars. A roguelike stage keeps whatever
                // CurrentStars held before it started.
                CurrentStars = InitStars;
                CurrentStarsTemp = CurrentStars;
            }
            _lastTime = 0;
            ReBornCount = 0;
            // Broadcasts zero time and the starting stars so listeners show the new fight's clock.
            Game.Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshFightTimer, _lastTime, CurrentStars);
            // SkillCtrl is built last. Update uses it only in the Game state, and Clear clears it
            // and sets it to null.
            this.SkillCtrl = new GlobalSkillCtrl(this.CampCtrl,UpEffectCont);
        }
        /// <summary>
        /// Tears down the current fight. For chapter fights it first reports the exit to BI with a
        /// result flag (1 win, 0 otherwise), the revive count and the elapsed time truncated to
        /// whole seconds.
        /// </summary>
        public void Clear()
        {
            if (FightType ==  EFightType.Fight)
            {
                if (FightState == EFightState.Win)
                {
                    //胜利
                    Game.Trunk.BIMgr.ExitGameAction(this.ChapterId, this.ChapterLevelId, 1, this.ReBornCount, (int)_lastTime);
                }
                else
                {
                    //战败
                    Game.Trunk.BIMgr.ExitGameAction(this.ChapterId, this.ChapterLevelId, 0, this.ReBornCount, (int)_lastTime);
                }
            }
            this.SkillCtrl.Clear();
            this.SkillCtrl = null;
            EffectUtil.ClearSpinKey();
            // Every timer key in both pools, for every skill ID, is passed to ClearTimer before
            // the pools are emptied.
            foreach (var item in TimerKeyPool)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    Game.Trunk.TimerMgr.ClearTimer(item.Value[i]);
                }

            }
            TimerKeyPool.Clear();
            foreach (var item in HitTimerKeyPool)
            {
                for (int i = 0; i < item.Value.Count; i++)
                {
                    Game.Trunk.TimerMgr.ClearTimer(item.Value[i]);
                }

            }
            HitTimerKeyPool.Clear();
            // the fight objects stay in the scene: stop this fight (its start timer, Update) so it does not run on in the hall
            Fight.Exit();
            // With the state None, Update runs neither of its branches until a new fight sets
            // Ready.
            FightState = EFightState.None;
        }
        //战斗ID
        int SoliderID = -1;
        //技能的计时器池子
        Dictionary<int, List<int>> TimerKeyPool = new Dictionary<int, List<int>>();
        //技能的打击计时器池子
        Dictionary<int, List<int>> HitTimerKeyPool = new Dictionary<int, List<int>>();
        #region 生命周期
        void Awake()
        {
            // Game state changes arrive through this event. OnDestroy removes the listener again.
            Game.Trunk.EventMgr.AddListener(ClientEventCode.RefreshGameState, OnRefreshGameState);
            Instance = this;

        }
        void OnDestroy()
        {

            Game.Trunk.EventMgr.RemoveListener(ClientEventCode.RefreshGameState);
            if (FightType==EFightType.GM)
            {
                Game.Trunk.PanelMgr.Close<UIGMPanel>();
            }
            Fight.Exit();
        }
        
        /// <summary>
        /// Shows the outcome for FightState. It is reached after the slow-motion delay, after a
        /// declined revive, or straight away when a revive was already used.
        /// </summary>
        private void OnShowGameResult()
        {
            Game.Trunk.PanelMgr.Close<UIFightPanel>();
            if (FightState == EFightState.Win)
            {
                // Winning chapter 1001 level 3 while the saved progress is exactly chapter 1001,
                // node 2 turns on HandUpGameTrigger and stamps the TimeReward time. Any other win
                // turns the trigger off.
                if (ChapterId == 1001 && ChapterLevelId == 3
                    && Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter == 1001
                    && Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode == 2)
                {
                    Game.Trunk.HandUpGameTrigger = true;
                    Game.Trunk.SaveMgr.SetTimeStamp("TimeReward", TimerUtil.GetNowSeconds());

                }
                else
                {
                    Game.Trunk.HandUpGameTrigger = false;
                }
            }
            if (FightType== EFightType.Risk)
            {
                Game.Trunk.PanelMgr.Close<UIRoguelikeList>();
            }
            // Restores normal speed after the slow motion or the pause set in OnRefreshGameState.
            Time.timeScale = 1;
            if (FightState == EFightState.Failed)
            {
                Debug.Log("游戏失败!");
                if (FightType == EFightType.Risk)
                {
                    Game.Trunk.Roguelike.Reset();
                    // Risk stage rewards are looked up by stage number in ChapterRiskDic.
                    ChapterRisk chapterRisk = Game.Trunk.ConfigMgr.ChapterRiskData.ChapterRiskDic[ChapterLevelId];
                    List<RewardInfo> ls = new List<RewardInfo>();
                    for (int i = 0; i < chapterRisk.rewardIds1.Length; i++)
                    {
                        RewardInfo r = new RewardInfo();
                        r.itemid = chapterRisk.rewardIds1[i];
                        r.count = chapterRisk.rewardValues1[i];
                        r.quality = Trunk.ConfigMgr.ItemData.ItemDic[r.itemid].Item_Quality;
                        r.type = 1;
                        ls.Add(r);
                    }
                    // Failures are counted. The first three show the reward panel, whose close
                    // goes to the hall; a fourth goes to the hall directly.
                    Singleton<PlayerModel>.Ins.PlayerInfo.RiskChallengeCount += 1;
                    if (Singleton<PlayerModel>.Ins.PlayerInfo.RiskChallengeCount > 3)
                    {
                        Game.Trunk.GameToHall("risk", "");
                    }
                    else
                    {
                        //再次开启游戏风险玩法
                        FightType = EFightType.Risk;
                        Game.Trunk.PanelMgr.Open<UIGameWin>(new UIGameWinParam(chapterRisk.rewardIds1, chapterRisk.rewardValues1,FightType, () =>
                        {
                            Game.Trunk.GameToHall("risk", "");
                        }), false);
                    }

                }
                else
                {
                    //体力值处理
                    int reVal = Singleton<PlayerModel>.Ins.PlayerInfo.MaxEnergyValue - Singleton<PlayerModel>.Ins.PlayerInfo.EnergyValue;
                    // Refunds up to 5 energy, limited to the room left below the maximum. For
                    // example, max 30 and current 27 refund 3, current 20 refunds 5, and current
                    // 30 or more refunds nothing.
                    reVal = Math.Min(5, reVal);
                    reVal = Math.Max(0, reVal);
                    if (reVal > 0)
                    {
                        Singleton<PlayerModel>.Ins.UpdateEnergy(reVal);
                    }
                    Game.Trunk.PanelMgr.Open<UIGameFailed>(new UIGameFailed.Param(ChapterId, ChapterLevelId, ReBornCount), false);
                }
            }
            else if (FightState == EFightState.Win)
            {
                Debug.Log("游戏胜利!");
                if (FightType == EFightType.Fight|| FightType == EFightType.GM)
                {

                    var dic = Game.Trunk.ConfigMgr.ChapterData.ChapterDic[ChapterId];
                    int node = ChapterLevelId;
                    int chapter = ChapterId;
                    // Progress key as chapter * 100 + level; chapter 1001 level 3 gives 100103.
                    int passNode = ChapterId*100 + ChapterLevelId;
                    // 当前关是当前章节最后一关  下一关传下一章节
                    if (Singleton<ChapterUtil>.Ins.ChapterDic[ChapterId].Count == ChapterLevelId)
                    {
                        chapter = ChapterId + 1;
                        if (Game.Trunk.ConfigMgr.ChapterData.ChapterDic.ContainsKey(chapter))
                        {
                            node = 0;
                        }
                        else
                        {
                            chapter = ChapterId;
                        }
                    }

                    // Saved progress advances only when the saved chapter is not past this one and
                    // this level is at or beyond the saved node. Replaying an older level changes
                    // nothing.
                    if (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter <= ChapterId && ChapterLevelId >= Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapterNode)
                    {
                        Singleton<PlayerModel>.Ins.UpdateChapterNode(chapter, node);

                        if (chapter == 1001 && node == 1)
                        {
                            Dictionary<string, object> paramet = new Dictionary<string, object>();
                            paramet["param1"] = "Passed Level.1";
                            Trunk.LogEventMgr.Behavior_Event("event_3", paramet);
                        }
                        if (chapter == 1002 && node == 2)
                        {
                            Dictionary<string, object> paramet = new Dictionary<string, object>();
                            paramet["param1"] = "Passed Level.5";
                            Trunk.LogEventMgr.Behavior_Event("event_4", paramet);
                        }

                        //奖励提醒
                        Game.Trunk.SaveMgr.SetCurrentPlot(passNode);
                        Game.Trunk.SaveMgr.SetCurrentRewardRole(passNode);
                    }

                    // The reward lists come from the fight's model, not the chapter config.
                    Game.Trunk.PanelMgr.Open<UIGameWin>(new UIGameWinParam(Fight.FightModel.rewardIds,Fight.FightModel.rewardValues,FightType ), false);
                }
                else
                {
                    // Advance to the next stage before checking whether the run is over.
                    ChapterLevelId += 1;
                    // stages are ChapterRisk IDs 1..Length: the run ends after the last one is won
                    if (ChapterLevelId > Game.Trunk.ConfigMgr.ChapterRiskData.ChapterRisk.Length)
                    {
                        //奖励返回基地
                        Game.Trunk.Roguelike.Reset();
                        //再次开启游戏风险玩法
                        FightType = EFightType.Risk;
                        // The fixed reward lists paid for finishing the whole run.
                        Game.Trunk.PanelMgr.Open<UIGameWin>(new UIGameWinParam(new int[] { 10004 }, new int[] { 8000 }, FightType, () =>
                        {
                            Game.Trunk.GameToHall("risk", "");
                        }), false);
                    }
                    else
                    {
                        // The roguelike panel gets a continue action that rebuilds the scene for
                        // the next stage.
                        Game.Trunk.PanelMgr.Open<UIRoguelike>(new UIRoguelike.Param(() => {
                            Game.Trunk.PanelMgr.Open<UILoading>(new UILoading.Param(false), true);
                            Game.Trunk.PanelMgr.Close<UIFightPanel>();
                            // Clamp again so the stage used to build the next fight cannot pass
                            // the last configured one.
                            ChapterLevelId = Math.Min(this.ChapterLevelId, Game.Trunk.ConfigMgr.ChapterRiskData.ChapterRisk.Length);
                            ChapterModel = Singleton<ChapterUtil>.Ins.GetChapterRiskModel(ChapterLevelId);
                            // The old fight is exited and its camps destroyed before the object
                            // pool and atlases are released and CreateFight builds the next stage.
                            Fight.Exit();
                            // the camps are not pooled: without this the last stage's camps stay under the new ones
                            Destroy(CampCtrl.RedCamp.View.gameObject);
                            Destroy(CampCtrl.BlueCamp.View.gameObject);
                            Game.Trunk.PoolMgr.ClearPool();
                            Game.Util.ResLoad.PutAtlas("CommonAtlas");
                            Game.Util.ResLoad.PutAtlas("ItemIconAtlas");
                            CreateFight(ChapterUtil.RiskChapterId, ChapterLevelId, () => {
                                Game.Trunk.PanelMgr.Close<UILoading>();
                                // The fight panel reopens only inside CreateFight's callback,
                                // which runs after the new chapter model and background are set.
                                Game.Trunk.PanelMgr.Open<UIFightPanel>(new FightUIParam(ChapterUtil.RiskChapterId, ChapterLevelId), false);
                            });
                           

                        }), false);

                    }
                }

                // Finishing a win at guide step 6 marks that step done.
                if (Game.Trunk.SaveMgr.currentStep == 6)
                {
                    Game.Trunk.SaveMgr.SetGuideStep(6, true);
                }
            }
        }
        #endregion
        #region 游戏状态
        /// <summary>
        /// Handles a new game state from the event or from the timeout in Update.
        /// </summary>
        private void OnRefreshGameState(object[] objs)
        {
            // The state is parsed from ToString, so the argument may be an EFightState value or
            // its name as a string.
            FightState = (EFightState)Enum.Parse(typeof(EFightState), objs[0].ToString());
            // 多复活一次处理
            if (FightState == EFightState.Failed && this.FightType==EFightType.Fight)
            {
                
                // A lost chapter fight waits 1600 before either offering a revive or showing the
                // result.
                Game.Trunk.TimerMgr.DoOnce(1600, () => {
                    if (this.ReBornCount==0)
                    {
                        // Time is frozen while the revive panel is open and restored to 1 whatever
                        // the player picks.
                        Time.timeScale = 0;
                        Game.Trunk.PanelMgr.Open<UIReset>(new UIReset.Param((type) =>
                        {
                            Time.timeScale = 1f;
                            // Choice 0 declines the revive and shows the failure. Any other choice
                            // revives.
                            if (type == 0) OnShowGameResult();
                            else
                            {
                                this.ReBornCount += 1;
                                //死亡次数记录
                                ((Solider_3001)this.CampCtrl.BlueCamp.Boss).ResetBorn();
                                // Without this reset, the next Update would see the time still
                                // over the limit and fail the fight again at once.
                                if (_lastTime >= ChapterModel.TotalTime) _lastTime = 0; // a fight lost on time gets its time again
                                // Returning to Game resumes Update's fight loop.
                                this.FightState = EFightState.Game;
                            }
                        }), false);
                    }
                    else
                    {
                        OnShowGameResult();
                    }
                });
            }
            else
            {
                // Wins, and failures outside chapter fights, play 500 of slow motion at 0.2 speed
                // before the result.
                Time.timeScale = 0.2f;
                Game.Trunk.TimerMgr.DoOnce(500, () =>
                {
                    Time.timeScale = 1f;
                    OnShowGameResult();
                });
            }
        }
        //召唤出士兵
        public void OnSummonSolider(int solider)
        {
            if (solider == 1003)
            {
                //新手引导
                if (Game.Trunk.SaveMgr.currentStep == 3)
                {
                    Game.Trunk.PanelMgr.Get<UIGuidePanel>().StopGuide3();
                    Game.Trunk.PanelMgr.Get<UIFightPanel>().StopGuide3();
                    // Guide step 3 holds the fight until this summon. It then starts the game,
                    // moves the camera to the blue camp and saves step 4.
                    FightState = EFightState.Game;
                    CameraCtrl.SetCameraTarget(CampCtrl.BlueCamp.View.Target, 1);
                    Game.Trunk.SaveMgr.SetGuideStep(4, false);
                }
                else if (Game.Trunk.SaveMgr.currentStep == 5)
                {
                    Game.Trunk.PanelMgr.Get<UIGuidePanel>().StopGuide5();
                }
            }
        }
        #endregion
        /// <summary>
        /// Both camp models are built from the same chapter model and fight type and passed to
        /// CampCtrl, red first.
        /// </summary>
        private void CreateCamp()
        {
            CampModel redCamp = new CampModel(this.ChapterModel, this.FightType);
            CampModel blueCamp = new CampModel(this.ChapterModel, this.FightType);
            CampCtrl.CreateCamp(redCamp, blueCamp);
        }
        //召唤一个士兵
        public void SummonSolider(int id, int lv)
        {
            CampCtrl.BlueCamp.CreateSummon(id, lv);

        }
        //玩家HeroId=4001
        public void SummonHero()
        {
            if (this.FightType==EFightType.Fight)
            {
                Instance.SummonSolider(4001, 5);
                var mSolider = Instance.CampCtrl.BlueCamp.SoliderCtrl.SelfSoliderPool.Find((a) => { return a.Model.SoliderId == 4001; });
                if (mSolider != null) mSolider.BeKilledCallBack += (e) =>
                    {
                    };
            }

        }
        void Update()
        {
            // Ready lasts one frame: it enables the camera and moves to Game, so the Game branch
            // also runs this same frame.
            if (FightState == EFightState.Ready)
            {
                CameraCtrl.enabled = true;
                FightState = EFightState.Game;

            }
            if (FightState == EFightState.Game)
            {
                SkillCtrl.OnUpdate();
                _lastTime += Time.deltaTime;
                // Once 2 seconds have passed and the red camp is still Ready, it is told to start
                // summoning.
                if (_lastTime >= 2 && CampCtrl.RedCamp.CampState == ECampState.Ready)
                {
                    CampCtrl.RedCamp.StartSummon();
                }
                if (CampCtrl != null &&  _lastTime >= 2)
                {
                    CampCtrl.OnUpdate(_lastTime);
                    CameraCtrl.SetCameraTarget(CampCtrl.CameraTarget, 1);
                }
                StarUpdate();
                Game.Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshFightTimer, _lastTime, CurrentStars);
                // Timing out calls the failure path directly. That sets FightState to Failed, so
                // this branch stops running from the next frame.
                if (_lastTime >= ChapterModel.TotalTime)
                {
                    OnRefreshGameState(new object[] { EFightState.Failed });
                }
            }
        }
        private float timeCounter;
        //-----------------
        public int CurrentStars;
        public float CurrentStarsTemp;
        /// <summary>
        /// Every tick adds GrowStarSpeed to the float total, capped at 90, and exposes the whole
        /// part as CurrentStars. A tick frame resets the counter instead of adding deltaTime.
        /// </summary>
        private void StarUpdate()
        {
            if (timeCounter > interval / StartMulti)
            {
                CurrentStarsTemp += GrowStarSpeed;
                CurrentStarsTemp = Math.Min(90, CurrentStarsTemp);
                CurrentStars = Mathf.FloorToInt(CurrentStarsTemp);
                timeCounter = 0;
            }
            else
            {
                timeCounter += Time.deltaTime;
            }
        }
        /// <summary>
        /// Spends stars only when enough are held. For example, 10 stars and a cost of 4 leave 6,
        /// and CurrentStarsTemp is set to 6 so income continues from there. A cost above
        /// CurrentStars changes nothing and returns false.
        /// </summary>
        public bool TryCost(int cost)
        {
            if (cost <= CurrentStars)
            {
                CurrentStars = CurrentStars - cost;
                CurrentStarsTemp = CurrentStars;
                return true;
            }
            else
            {
                return false;
            }
        }
        public void CheckResult()
        {
            FightState = EFightState.None;
        }
        /// <summary>
        /// Returns 0, 1, 2 and so on within a fight. CreateFight resets the sequence.
        /// </summary>
        public int GetSoliderID()
        {
            SoliderID += 1;
            return SoliderID;
        }
        /// <summary>
        /// Starting stars for chapter fights, read by CreateFight.
        /// </summary>
        public int InitStars;
        /// <summary>
        /// Registers a timer key under a skill ID. The list is created on first use, and duplicate
        /// keys are kept.
        /// </summary>
        public void AddTimerKey(int ID, int key)
        {
            if (!TimerKeyPool.ContainsKey(ID)) TimerKeyPool.Add(ID, new List<int>());
            TimerKeyPool[ID].Add(key);
        }
        public void AddHitTimerKey(int ID, int key)
        {
            if (!HitTimerKeyPool.ContainsKey(ID)) HitTimerKeyPool.Add(ID, new List<int>());
            HitTimerKeyPool[ID].Add(key);
        }
        /// <summary>
        /// Given a key that is in the ID's list, it clears only that timer and drops the ID once
        /// its list is empty. With the default -1, or a key not in the list, it clears every timer
        /// under the ID. An unknown ID does nothing.
        /// </summary>
        public void RemoveTimerKey(int ID, int key = -1)
        {
            if (TimerKeyPool.TryGetValue(ID, out var mLst))
            {
                if (key != -1 && mLst.Contains(key))
                {
                    Game.Trunk.TimerMgr.ClearTimer(key);
                    mLst.Remove(key);
                    if (mLst.Count <= 0)
                    {
                        TimerKeyPool.Remove(ID);
                    }
                }
                else
                {
                    for (int i = 0; i < mLst.Count; i++)
                    {
                        Game.Trunk.TimerMgr.ClearTimer(mLst[i]);
                    }
                    TimerKeyPool.Remove(ID);
                }
            }
        }
        /// <summary>
        /// Same rules as RemoveTimerKey, applied to the hit timer pool.
        /// </summary>
        public void RemoveHitTimerKey(int ID, int key = -1)
        {
            if (HitTimerKeyPool.TryGetValue(ID, out var mLst))
            {
                if (key != -1 && mLst.Contains(key))
                {
                    Game.Trunk.TimerMgr.ClearTimer(key);
                    mLst.Remove(key);
                    if (mLst.Count <= 0)
                    {
                        HitTimerKeyPool.Remove(ID);
                    }
                }
                else
                {
                    for (int i = 0; i < mLst.Count; i++)
                    {
                        Game.Trunk.TimerMgr.ClearTimer(mLst[i]);
                    }
                    HitTimerKeyPool.Remove(ID);
                }
            }
        }
    }
}
