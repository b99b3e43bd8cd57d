// The chapter fight, played through the game's start: the chapter map (J10), the fight won and lost
// (J22) with what follows a win (J11), the fight settings (J23), and the fight rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fight;
using Game;
using Game.UI;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests drive the game through Play commands and also step the engine directly, taking 30
    /// frames as one second of game time.
    /// </summary>
    public class FightTests
    {
        static FightManager Fm
        {
            get { return FightManager.Instance; }
        }

        static PlayerInfo Player
        {
            get { return Singleton<PlayerModel>.Ins.PlayerInfo; }
        }

        static bool Shows(string panel)
        {
            // A panel counts as open only when a whole screen line, with any trailing '\r'
            // trimmed, equals its name.
            return Play.Screen().Split('\n').Any(line => line.TrimEnd('\r') == panel);
        }

        static void Tap(params string[] commands)
        {
            // Fails if the commands' output contains "tap: "; raw Play.Do is used where such
            // output may occur.
            string output = Play.Do(commands);
            Assert.DoesNotContain("tap: ", output);
        }

        // A new player in the hall.
        static void Hall(bool guideDone = true)
        {
            Play.ToHall();
            if (guideDone)
            {
                // Guide step 999 skips the guide; Hall(false) keeps it for the guided first fight.
                Trunk.SaveMgr.SetGuideStep(999);
            }
        }

        // Progress set through the player model; the chapter tab is left and opened again to show it.
        static void Passed(int chapter, int node)
        {
            Singleton<PlayerModel>.Ins.UpdateChapterNode(chapter, node);
            // The 10 s wait gives the map time to rebuild and scroll to the new progress before
            // the next tap.
            Tap("tap UIHallPanel.OnClickTab ShopTab", "tap UIHallPanel.OnClickTab DefaultTab", "wait 10");
        }

        // From the chapter shown, `lefts` chapters back, level `node` (0-based), and in.
        static void Enter(int lefts, int node)
        {
            for (int i = 0; i < lefts; i++)
            {
                // Each left arrow gets a second for its scroll; the chosen node is then entered,
                // with 3 s for the fight to load.
                Tap("tap UIChapterGroup.OnClickBToLeft leftBtn", "wait 1");
            }
            Tap("tap UIChapterGroup.OnClickLittleNode " + node, "tap UIChapterGroup.OnClickEnterChapter", "wait 3");
        }

        // What the engine logs as errors (exceptions in scripts, timers, tweens) while `run` plays.
        static string Errors(Action run)
        {
            TextWriter console = Console.Error;
            StringWriter errors = new StringWriter();
            // Console.Error is swapped for a buffer and restored in finally, even if `run` throws;
            // callers then assert that the text has no "Exception".
            Console.SetError(errors);
            try
            {
                run();
            }
            finally
            {
                Console.SetError(console);
            }
            return errors.ToString();
        }

        static void Frames(float seconds, Action each)
        {
            // The frame count is seconds×30, truncated, so 0.3 s is 9 frames and 1.5 s is 45;
            // `each` runs after every step.
            for (int i = 0; i < (int)(seconds * 30); i++)
            {
                Engine.Step();
                each();
            }
        }

        // The soldier card at that place of the fight's card row (its button is bound to OnClickSummon).
        static void TapCard(int index)
        {
            // Calls the card's handler directly, then steps one frame so the summoned soldier can
            // be found by Units().
            Trunk.PanelMgr.Get<UIFightPanel>().CardItemContent.GetChild(index).GetComponent<CardItem_Fight>().OnClickSummon();
            Engine.Step();
        }

        // The lineup: these cards, in this order, in the fight's card row.
        static void Lineup(params int[] ids)
        {
            HoldCardModel cards = Singleton<HoldCardModel>.Ins;
            // The cards in ids are updated first. The current fight cards then lose their place
            // (CardPot -1) and the list is emptied, so old cards keep no slot before each id is
            // placed at its index.
            cards.UpdateCards(ids.ToList());
            cards.FightCards.ForEach(c => c.CardPot = -1);
            cards.FightCards.Clear();
            for (int i = 0; i < ids.Length; i++)
            {
                cards.CardToFight(cards.GetHoldCard(ids[i]), i);
            }
        }

        // Runs frames until the condition holds, at most `seconds` of game time.
        static void Until(float seconds, Func<bool> done)
        {
            // The condition is checked before each frame, and the final assert fails if it never
            // held within seconds×30 frames.
            for (int i = 0; i < (int)(seconds * 30) && !done(); i++)
            {
                Engine.Step();
            }
            Assert.True(done());
        }

        static IEnumerable<SoliderBase> Units()
        {
            // Red camp first, then blue, each with its boss first. The pool is read from a copy,
            // and a boss found in its own pool is skipped so it is not yielded twice.
            foreach (Camp camp in new Camp[] { Fm.CampCtrl.RedCamp, Fm.CampCtrl.BlueCamp })
            {
                if (camp.Boss != null)
                {
                    yield return camp.Boss;
                }
                foreach (SoliderBase s in camp.SoliderCtrl.SelfSoliderPool.ToArray())
                {
                    if (s != camp.Boss)
                    {
                        yield return s;
                    }
                }
            }
        }

        static SoliderBase Guardian
        {
            // The blue camp's boss is the player's guardian, whose blood and attack the tests set
            // through CampInfo.
            get { return Fm.CampCtrl.BlueCamp.Boss; }
        }

        // The level's summoned monsters and its boss.
        static int Monsters
        {
            get { return Fm.ChapterModel.summoner.Length + 1; }
        }

        static string Timer(int seconds)
        {
            // The same text as the fight panel's timer line, so it can be searched for in the
            // screen.
            return "TimerCounter: " + Game.Util.TimerUtil.TimerStr(seconds);
        }

        // Summons with the card every few seconds, and casts the camp skill once it is ready, until the fight is won.
        static void WinWithCards()
        {
            bool cast = false;
            // Up to 60 rounds: before the cast, each round waits 2 s and checks the skill's
            // cooldown; after it, each round summons with a card and waits 3 s.
            for (int i = 0; i < 60 && !Shows("UIGameWin"); i++)
            {
                Play.Do(cast ? "tap CardItem_Fight.OnClickSummon" : "wait 1", cast ? "wait 3" : "wait 1");
                UIFightPanel panel = Trunk.PanelMgr.Get<UIFightPanel>();
                if (!cast && panel != null && !panel.skillCding)
                {
                    Tap("tap UIFightPanel.OnClickSkill");
                    Assert.Equal(2, Fm.StartMulti); // camp skill 1: stars come twice as fast
                    cast = true;
                }
            }
            Assert.True(cast);
            Assert.True(Shows("UIGameWin"));
        }

        [Fact]
        public void ChapterMapPicksALevelAndEntersItForFiveEnergy()
        {
            Hall();
            Passed(1002, 0);
            // Passing chapter 1002 node 0 shows the map at index 1.
            Assert.Contains("Index: 1", Play.Screen());
            // a drag begun while an arrow's scroll plays ends that scroll: both arrows answer again
            Tap("tap UIChapterGroup.OnClickBToLeft leftBtn", "wait 0.2");
            ScrollUtil drag = Trunk.PanelMgr.Get<UIHallPanel>().ChapterGroup.ScrollUtil;
            // The handlers are called with null, as they take a PointerEventData that is never
            // filled here.
            drag.OnBeginDrag(null);
            drag.OnEndDrag(null);
            Tap("wait 1", "tap UIChapterGroup.OnClickBToRight rightBtn", "wait 1");

            // Level 1-3 is picked on chapter 1 and the map is then scrolled right to chapter 2,
            // whose level 2-3 is locked, so the entry is refused.
            Tap("tap UIChapterGroup.OnClickBToLeft leftBtn", "wait 1", "tap UIChapterGroup.OnClickLittleNode 2", "tap UIChapterGroup.OnClickBToRight rightBtn", "wait 1",
                "tap UIChapterGroup.OnClickEnterChapter", "tap UIChapterGroup.OnClickLittleNode 1");
            Assert.Contains("请先通过前面的关卡...", Play.Screen());
            Assert.Equal(50, Player.EnergyValue); // 1-3 picked on chapter 1 does not start the locked 2-3
            // Back on chapter 1, level 1-2 is entered, which takes 5 energy (50 to 45) and starts
            // the fight with the level's background.
            Tap("tap UIChapterGroup.OnClickBToLeft leftBtn", "wait 1", "tap UIChapterGroup.OnClickLittleRefresh true",
                "tap UIChapterGroup.OnClickEnterChapter", "wait 3");
            string screen = Play.Screen();
            Assert.Contains("ChapterDesc: 关卡 1-2", screen);
            Assert.DoesNotContain("UIHallPanel", screen);
            Assert.Equal(45, Player.EnergyValue);
            Assert.Equal(Fm.ChapterModel.backImg, Fm.ChapterBG.sprite.name);
            Assert.Equal(EFightState.Game, Fm.FightState);
            UIFight_LittelHead head = Trunk.PanelMgr.Get<UIFightPanel>().CreateLittleHead(1003, ECampType.Red);
            Assert.Equal(head.RNode.localPosition.x, head.transform.localPosition.x); // a red head starts at the right end

            Tap("tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickBackHome", "wait 3");
            // 45−42 leaves 3 energy, less than the 5 needed to enter, so the entry is refused and
            // nothing is spent.
            Singleton<PlayerModel>.Ins.UpdateEnergy(-42);
            Tap("tap UIChapterGroup.OnClickEnterChapter", "wait 1");
            screen = Play.Screen();
            Assert.Contains("体力值不足...", screen);
            Assert.DoesNotContain("UIFightPanel", screen);
            Assert.Equal(3, Player.EnergyValue);
        }

        [Fact]
        public void APoolAtItsCapDestroysAReturnedObjectAndCountsItNoMore()
        {
            Play.NewPlayer();
            List<UnityEngine.GameObject> taken = new List<UnityEngine.GameObject>();
            // 1000 objects of one name are taken, filling the pool to its cap.
            for (int i = 0; i < 1000; i++)
            {
                taken.Add(Trunk.PoolMgr.GetObj("UISoliderTalk"));
            }
            Trunk.PoolMgr.PutObj(taken[0]);
            Trunk.PoolMgr.PutObj(taken[1]); // 999 left: parked
            Play.Do("wait 1");
            // The first object returned at the cap is destroyed, and a destroyed Unity object
            // compares equal to null. The wait lets the destroy take effect; after it, the second
            // return is kept and handed out again.
            Assert.True(taken[0] == null);
            Assert.Same(taken[1], Trunk.PoolMgr.GetObj("UISoliderTalk"));
        }

        [Fact]
        public void GuidedFirstFightIsWonWithCardsAndCampSkillAndPaysOut()
        {
            // The guide stays on here, so the first fight runs under its steps.
            Hall(false);
            Tap("tap UIChapterGroup.OnClickEnterChapter", "wait 4");
            Assert.Contains("ChapterDesc: 关卡 1-1", Play.Screen());
            Assert.Equal(45, Player.EnergyValue);
            // Five guide steps are closed, yet the timer is still full and the fight is not in its
            // Game state: it waits for the first summon.
            Tap("tap UIGuidePanel.OnClickBack", "wait 4", "tap UIGuidePanel.OnClickBack", "wait 4", "tap UIGuidePanel.OnClickBack", "wait 4",
                "tap UIGuidePanel.OnClickBack", "wait 12", "tap UIGuidePanel.OnClickBack", "wait 2");
            Assert.Contains(Timer(Fm.ChapterModel.TotalTime), Play.Screen());
            Assert.NotEqual(EFightState.Game, Fm.FightState);

            int stars = Fm.CurrentStars;
            // The first summon costs 3 stars and starts the fight.
            Tap("tap CardItem_Fight.OnClickSummon");
            Assert.Equal(stars - 3, Fm.CurrentStars);
            Assert.Equal(EFightState.Game, Fm.FightState);
            Tap("wait 5", "tap UIGuidePanel.OnClickBack", "tap CardItem_Fight.OnClickSummon", "wait 1");
            Assert.False(Shows("UIGuidePanel"));
            // The second summon, after the next guide step, leaves two soldiers of card 1003 on
            // the field and the guide closed.
            Assert.Equal(2, Units().Count(s => s is Solider_1003));

            WinWithCards();
            ChapterModel level = Fm.ChapterModel;
            Assert.All(level.rewardValues, v => Assert.Contains(": " + v, Play.Screen()));
            // Each summoned monster and the boss counts once as a kill.
            Assert.Equal(Monsters, Player.TotalJibaiMonster);
            // The expected coins and bricks are the current totals plus the level's reward values
            // at ids 10001 and 10003, read before collecting.
            int coins = Player.CoinValue + level.rewardValues[Array.IndexOf(level.rewardIds, 10001)];
            int bricks = Player.BrickValue + level.rewardValues[Array.IndexOf(level.rewardIds, 10003)];
            Tap("tap UIGameWin.OnClickSure", "wait 1", "tap UIGetRewardNew.OnClickCancel", "wait 3");
            string screen = Play.Screen();
            Assert.Contains("UIHallPanel", screen);
            Assert.Contains("Index: 2", screen);
            Assert.Contains("1/1", screen);
            Assert.Equal(coins, Player.CoinValue);
            Assert.Equal(bricks, Player.BrickValue);
            Assert.Equal(1001, Player.PassedChapter);
            // The win moves the progress to node 1 of chapter 1001.
            Assert.Equal(1, Player.PassedChapterNode);
        }

        [Fact]
        public void WinsOfLevelsTwoAndThreeBringTheStoryTheNewCardAndTheIdleUnlock()
        {
            Hall();
            Passed(1001, 1);
            Enter(0, 1);
            WinWithCards();
            // The double reward is expected to add twice the coin value of the 10001 reward.
            int coins = Player.CoinValue + 2 * Fm.ChapterModel.rewardValues[Array.IndexOf(Fm.ChapterModel.rewardIds, 10001)];
            Tap("tap UIGameWin.OnClickDouble", "wait 4"); // the rewards doubled by a watched ad
            Assert.True(Shows("UIGetRewardNew"));
            Tap("tap UIGetRewardNew.OnClickCancel", "wait 1");
            Assert.Equal(coins, Player.CoinValue);
            Assert.Contains("小鬼越来越多了，得想办法守住营地。", Play.Screen());
            // The story shows two lines after level 2 and closes after the second tap.
            Tap("tap UIPlot.OnClickPlot");
            Assert.Contains("别担心，我会为大家加上护盾！", Play.Screen());
            Tap("tap UIPlot.OnClickPlot", "wait 1");
            Assert.False(Shows("UIPlot"));

            Enter(0, 2);
            WinWithCards();
            Tap("tap UIGameWin.OnClickSure", "wait 1", "tap UIGetRewardNew.OnClickCancel", "wait 1");
            Assert.Contains("村庄夺回来了！", Play.Screen());
            Tap("tap UIPlot.OnClickPlot", "tap UIPlot.OnClickPlot", "wait 1");
            // After the level 3 story, card 1 is granted and shown, then the unlock screen follows
            // and the progress moves to chapter 1002.
            Assert.Contains("NameTxt: 剑士", Play.Screen());
            Assert.NotNull(Singleton<HoldCardModel>.Ins.GetHoldCard(1));
            Tap("tap UIGetNewCard.OnCickBack", "wait 1");
            Assert.True(Shows("UIUnLockSys"));
            Assert.Equal(1002, Player.PassedChapter);
        }

        [Fact]
        public void LostFightOffersTheReviveThenTheFailedScreenWhoseRestartPlaysTheLevelAgain()
        {
            Hall();
            Passed(1001, 2);
            Enter(0, 2);
            // Up to 40 waits of 5 s, that is 200 s, for the guardian to fall and the revive panel
            // to open.
            for (int i = 0; i < 40 && !Shows("UIReset"); i++)
            {
                Play.Do("wait 5");
            }
            Assert.True(Shows("UIReset"));
            Assert.Equal(0, Guardian.Model.CurBlood);
            // While the revive panel is open, the timer line stays the same across 3 s of waiting.
            string timer = Play.Screen().Split('\n').First(l => l.Contains("TimerCounter"));
            Tap("wait 3");
            Assert.Contains(timer, Play.Screen());

            Tap("tap UIReset.OnClickGiveUp", "wait 1");
            Assert.True(Shows("UIGameFailed"));
            // After giving up, the test expects energy to be 50 again.
            Assert.Equal(50, Player.EnergyValue);
            string errors = Errors(() => Tap("tap UIGameFailed.OnClickRestart", "wait 2.5"));
            Assert.DoesNotContain("Exception", errors);
            string screen = Play.Screen();
            // The restart plays level 1-3 again from the start: full timer, full guardian, every
            // monster and the boss on the field, and 5 energy spent.
            Assert.Contains("ChapterDesc: 关卡 1-3", screen);
            Assert.Contains(Timer(Fm.ChapterModel.TotalTime), screen);
            Assert.Equal(EFightState.Game, Fm.FightState);
            Assert.Equal(Guardian.Model.CurMaxBlood, Guardian.Model.CurBlood);
            Assert.Equal(Monsters, Units().Count(s => s.View.CampType == ECampType.Red));
            Assert.Equal(45, Player.EnergyValue);

            for (int i = 0; i < 40 && !Shows("UIReset"); i++)
            {
                Play.Do("wait 5");
            }
            // Errors from both the restart and the revive are gathered and checked together.
            errors += Errors(() => Tap("tap UIReset.OnClickRevive", "wait 4"));
            Assert.DoesNotContain("Exception", errors);
            Assert.False(Shows("UIReset"));
            Assert.Equal(Guardian.Model.CurMaxBlood, Guardian.Model.CurBlood);
            Assert.Equal(EFightState.Game, Fm.FightState);
            // The revive restores the guardian and leaves game time running at normal speed.
            Assert.Equal(1f, UnityEngine.Time.timeScale);
        }

        [Fact]
        public void FightSettingsPauseMuteResumeGiveUpAndLogOut()
        {
            Hall();
            Enter(0, 0);
            TapCard(0);
            // After 40 s the camp skill is ready; casting it doubles the star rate.
            Tap("wait 40", "tap UIFightPanel.OnClickSkill");
            Assert.Equal(2, Fm.StartMulti);
            Tap("tap UIFightPanel.OnClickPause");
            string timer = Play.Screen().Split('\n').First(l => l.Contains("TimerCounter"));
            Tap("wait 5");
            // Pausing stops game time, so the timer line is unchanged 5 s later.
            Assert.Equal(0f, UnityEngine.Time.timeScale);
            Assert.Contains(timer, Play.Screen());
            Tap("tap UIFightSetting.OnClickMusic");
            // Music off removes the fight music from the screen; the second tap brings it back,
            // and the sound tap mutes effects.
            Assert.DoesNotContain("bgm_fight", Play.Screen());
            Tap("tap UIFightSetting.OnClickMusic", "tap UIFightSetting.OnClickSound");
            Assert.Contains("bgm_fight", Play.Screen());
            Assert.True(Trunk.SoundMgr.IsEffectMute);
            // Unmuting and resuming, then waiting 2 s, moves the timer on.
            Tap("tap UIFightSetting.OnClickSound", "tap UIFightSetting.OnClickGoNo", "wait 2");
            Assert.False(Trunk.SoundMgr.IsEffectMute);
            Assert.DoesNotContain(timer, Play.Screen());

            string errors = Errors(() => Tap("tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickBackHome", "wait 10"));
            Assert.DoesNotContain("Exception", errors);
            string screen = Play.Screen();
            Assert.Contains("UIHallPanel", screen);
            Assert.DoesNotContain("UIFightPanel", screen);
            Assert.Equal(45, Player.EnergyValue);
            Assert.NotEqual(EFightState.Game, Fm.FightState);
            // Going home keeps the 5 energy spent on entering and ends the fight.
            Assert.Equal(1, Fm.StartMulti); // the camp skill given up with its fight

            // given up in the warning's 2 s: the fight must not start behind the hall
            Tap("tap UIChapterGroup.OnClickEnterChapter", "wait 1", "tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickBackHome", "wait 5");
            Assert.DoesNotContain("bgm_fight", Play.Screen());
            Assert.NotEqual(EFightState.Game, Fm.FightState);

            Enter(0, 0);
            Tap("tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnLogout");
            Assert.Contains("是否注销账号?数据将被清除!", Play.Screen());
            // Confirming the logout clears the data, so the real-name screen shows and energy is
            // back to a new player's 50.
            Tap("tap UIAds.OnClickSure", "wait 4");
            Assert.True(Shows("UIRealName"));
            Assert.Equal(50, Player.EnergyValue);
        }

        [Fact]
        public void EverySoldierSkillAndBuffClassRunsInTheFightsAndEachKillCountsOnce()
        {
            Hall();
            // A weapon with ID 9017 is added and equipped before the fights.
            EquipItemInfo weapon = new EquipItemInfo { EquipType = EHeroEquipType.WuQi, ID = 9017, EquuipId = 17, Quality = 1 };
            Singleton<HeroModel>.Ins.HeroEquip.AllEquips.Add(weapon);
            Singleton<HeroModel>.Ins.EquipUsed(weapon);
            HashSet<string> seen = new HashSet<string>();
            HashSet<SoliderBase> reds = new HashSet<SoliderBase>();
            Dictionary<SoliderBase, int> hits = new Dictionary<SoliderBase, int>();
            // progress, level picked, the lineup, the camp skill in use
            var fights = new[]
            {
                new { Pass = 1001, Lefts = 0, Node = 1, Cards = new[] { 3, 4, 2, 11, 1 }, CampSkill = 1 },
                new { Pass = 1004, Lefts = 0, Node = 2, Cards = new[] { 9, 5, 6, 7, 8 }, CampSkill = 3 },
                new { Pass = 1004, Lefts = 0, Node = 0, Cards = new[] { 10, 12, 13, 14, 15 }, CampSkill = 2 },
                new { Pass = 1004, Lefts = 2, Node = 3, Cards = new[] { 16, 17, 18, 19, 20 }, CampSkill = 1 },
                new { Pass = 1004, Lefts = 1, Node = 1, Cards = new[] { 21, 22, 23, 24 }, CampSkill = 1 },
            };
            // Five fights, each with its lineup, camp skill, progress and level, all run while
            // errors are gathered.
            string errors = Errors(() => fights.ToList().ForEach(f =>
            {
                Lineup(f.Cards);
                HoldCardModel cards = Singleton<HoldCardModel>.Ins;
                while (cards.GetHoldCard(11).Lv < 10)
                {
                    cards.LvUpCard(11, 0); // the bomber lives to its skill
                }
                // Only the camp skill whose ID matches the fight's is marked as used.
                Singleton<CampSkillModel>.Ins.campSkillInfos.ForEach(s => s.used = s.ID == f.CampSkill);
                Passed(f.Pass, 2); // chapter 1 first, then the hero's chapter 4
                Enter(f.Lefts, f.Node);
                // Anonymous-type instances are compared by reference, so only the second fight
                // takes this branch.
                if (f == fights[1]) // the monster intro holds the fight until it is closed
                {
                    Assert.Contains("Name: " + Trunk.ConfigMgr.MonsterData.MonsterDic[Fm.ChapterModel.extraParam1[0]].Name, Play.Screen());
                    Assert.Contains(Timer(Fm.ChapterModel.TotalTime), Play.Screen());
                }
                // Raw Play.Do, since in the other fights there may be no monster intro to close.
                Play.Do("tap UIMonsterDetail.OnClickCancel");
                int kills = Player.TotalJibaiMonster;
                // Records the type name of every unit, skill, skill view and buff it meets. Each
                // red unit's attack is remembered the first time it is seen, and a gargoyle in
                // state 2 must then have twice that attack.
                Action scan = () =>
                {
                    foreach (SoliderBase s in Units())
                    {
                        seen.Add(s.GetType().Name);
                        if (s.View.CampType == ECampType.Red && reds.Add(s))
                        {
                            hits[s] = s.Model.CurHit;
                        }
                        if (s is Solider_6006 gargoyle && gargoyle.state == 2)
                        {
                            Assert.Equal(2 * hits[s], s.Model.CurHit); // reborn stronger: blood and attack doubled
                            seen.Add("reborn");
                        }
                        s.SkillCtrl.OwnSkills.ForEach(k => seen.UnionWith(new[] { k.GetType().Name, k.View.GetType().Name }));
                        s.SkillCtrl.FireBuffs.ForEach(b => seen.Add(b.GetType().Name));
                    }
                };
                // The first card gets 10 s and each later card 5 s.
                for (int i = 0; i < f.Cards.Length; i++)
                {
                    TapCard(i);
                    Frames(i == 0 ? 10 : 5, scan);
                }
                // The camp skill is cast 52 s in: with 5 cards that leaves 52−10−20 = 22 s, and
                // with 4 cards 27 s; 10 more seconds follow the cast.
                Frames(52 - 10 - 5 * (f.Cards.Length - 1), scan);
                Play.Do("tap UIFightPanel.OnClickSkill");
                Frames(10, scan);
                // Each red unit seen dead counts exactly one kill, and no other kill is counted.
                Assert.Equal(reds.Count(s => s.SoliderState == ESoliderState.Death), Player.TotalJibaiMonster - kills);
                reds.Clear();

                if (Shows("UIGameWin"))
                {
                    Tap("tap UIGameWin.OnClickSure", "wait 1", "tap UIGetRewardNew.OnClickCancel", "wait 1");
                    while (Shows("UIPlot"))
                    {
                        Tap("tap UIPlot.OnClickPlot");
                    }
                }
                else
                {
                    // A fight that is not won is left through the pause menu, so the next fight
                    // starts from the hall.
                    Tap("tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickBackHome");
                }
            }));
            Assert.DoesNotContain("Exception", errors);
            // Every type in the Fight namespace whose name starts with Solider_, Skill_,
            // SkillView_ or Buff_, and the "reborn" mark, must have been seen in some fight.
            string[] missing = typeof(FightManager).Assembly.GetTypes()
                .Where(t => t.Namespace == "Fight" && new[] { "Solider_", "Skill_", "SkillView_", "Buff_" }.Any(p => t.Name.StartsWith(p)))
                .Select(t => t.Name).Append("reborn").Where(n => !seen.Contains(n)).ToArray();
            Assert.Empty(missing);
        }

        [Fact]
        public void TimeRunningOutLosesTheFightAndTheReviveIsOfferedOnce()
        {
            Hall();
            CampInfo camp = Singleton<CampModel>.Ins.CampInfo;
            camp.Blood = 1000000; // a guardian that holds out and does not kill
            camp.Attack = 0;
            Enter(0, 0);
            // Neither side can win, so the fight is still on at 170 s and has timed out by 182 s,
            // with the guardian alive and the timer at 0.
            Tap("wait 170");
            Assert.Equal(EFightState.Game, Fm.FightState);
            Tap("wait 12");
            Assert.True(Shows("UIReset"));
            Assert.Contains(Timer(0), Play.Screen());
            Assert.True(Guardian.Model.CurBlood > 0);

            // The revive gives the level's full time again; when that runs out, the failed screen
            // shows instead of a second revive.
            Tap("tap UIReset.OnClickRevive", "wait 6");
            Assert.False(Shows("UIReset"));
            Assert.Equal(EFightState.Game, Fm.FightState); // revived with the level's time again
            Assert.DoesNotContain(Timer(0), Play.Screen());
            Tap("wait " + Fm.ChapterModel.TotalTime);
            Assert.False(Shows("UIReset"));
            Assert.True(Shows("UIGameFailed"));
            Assert.Equal(50, Player.EnergyValue);

            // Restarting from the failed screen takes the 5 energy again, and the new fight offers
            // its own revive.
            Tap("tap UIGameFailed.OnClickRestart");
            Assert.Equal(45, Player.EnergyValue); // a restart costs the 5 energy of entering
            Tap("wait 186");
            Assert.True(Shows("UIReset")); // the restarted fight offers its own revive
        }

        [Fact]
        public void HitsTakeTheAttackersAttackAndTheBossStrikesAtItsAttackSpeed()
        {
            Hall();
            // A guardian that holds out, so the boss's hits can be counted over the 120 s.
            Singleton<CampModel>.Ins.CampInfo.Blood = 1000000;
            Enter(0, 0);
            SoliderBase boss = Fm.CampCtrl.RedCamp.Boss;
            List<int> bossHits = new List<int>();
            int frame = 0;
            int blood = Guardian.Model.CurBlood;
            int bossBlood = boss.Model.CurBlood;
            Frames(120, () =>
            {
                frame++;
                // Hits are checked only while the boss is the one red unit left, so each drop in
                // blood comes from the other fighter and must equal its CurHit.
                bool duel = Units().Count(s => s.View.CampType == ECampType.Red) == 1 && boss.SoliderState != ESoliderState.Death;
                if (duel && Guardian.Model.CurBlood != blood)
                {
                    Assert.Equal(boss.Model.CurHit, blood - Guardian.Model.CurBlood);
                    bossHits.Add(frame);
                }
                if (duel && boss.Model.CurBlood != bossBlood)
                {
                    Assert.Equal(Guardian.Model.CurHit, bossBlood - boss.Model.CurBlood);
                }
                blood = Guardian.Model.CurBlood;
                bossBlood = boss.Model.CurBlood;
            });
            Assert.True(bossHits.Count >= 3, "boss hits: " + bossHits.Count);
            int gap = Enumerable.Range(1, bossHits.Count - 1).Min(i => bossHits[i] - bossHits[i - 1]);
            // CurHitSpeed is turned into frames as ms×30/1000, so 1000 gives 30 frames; no two
            // boss hits may come closer than that.
            Assert.True(gap >= boss.Model.CurHitSpeed * 30 / 1000, "boss hit again after " + gap + " frames");
            Assert.Equal(ESoliderState.Death, boss.SoliderState);
            Assert.True(Shows("UIGameWin"));
            Assert.Equal(Monsters, Player.TotalJibaiMonster);

            // a pooled bomb recycled by time plays its whole time again when it is reused
            Game.Util.EffectUtil bomb = Trunk.PoolMgr.GetObj("Bullet_3001Bomb").GetComponent<Game.Util.EffectUtil>();
            // A bomb set to recycle after 1 s is inactive by 1.5 s; when EffectTool.Bomb shows it
            // again, it must still be active 0.5 s later.
            bomb.RecycleType = Game.Util.RecycleType.Time;
            bomb.RecycleDelay = 1;
            bomb.Create(UnityEngine.Vector3.zero);
            Frames(1.5f, () => { });
            Assert.False(bomb.gameObject.activeSelf);
            Fight.EffectTool.Ins.Bomb(UnityEngine.Vector3.zero, "Bullet_3001Bomb");
            Frames(0.5f, () => { });
            Assert.True(bomb.gameObject.activeSelf);
        }

        [Fact]
        public void ASkillFiresOnceCooledDownForItsDurationAndBuffsItsOwner()
        {
            Hall();
            while (Singleton<HoldCardModel>.Ins.GetHoldCard(3).Lv < 10)
            {
                // Card 3 is levelled to 10 before the fight.
                Singleton<HoldCardModel>.Ins.LvUpCard(3, 0); // strong enough to live through its skill
            }
            Enter(0, 0);
            Tap("wait 1"); // the camps move from the fight's second 2 on
            TapCard(0);
            SoliderBase soldier = Units().Single(s => s is Solider_1003);
            Fight.Skill skill = soldier.SkillCtrl.OwnSkills[0];
            int speed = soldier.Model.CurHitSpeed;
            List<int> firing = new List<int>();
            int frame = 0;
            // Records each frame, over 12 s, in which the skill is in its Fire state.
            Frames(12, () =>
            {
                frame++;
                if (skill.SkillState == ESkillState.Fire)
                {
                    firing.Add(frame);
                }
            });
            Assert.NotEmpty(firing);
            // The first firing frame falls within 5 frames after the cooldown; a 5 s cooldown
            // gives frames 150 to 155.
            Assert.InRange(firing[0], (int)(skill.Model.SkillCD * 30), (int)(skill.Model.SkillCD * 30) + 5);
            Assert.InRange(firing.Count, (int)(skill.Model.SkillDuration * 30) - 1, (int)(skill.Model.SkillDuration * 30) + 1);
            // The firing frames form one unbroken run about the skill's duration long; after it
            // the skill is cooling down and its owner has buff 1003 with a lower CurHitSpeed.
            Assert.Equal(firing.Count - 1, firing[firing.Count - 1] - firing[0]);
            Assert.True(skill.IsCDing);
            Assert.True(soldier.SkillCtrl.GetBuff(1003));
            Assert.True(soldier.Model.CurHitSpeed < speed);
        }

        [Fact]
        public void TheMagicKnightHealsTheHurtAllyBesideItWhenItIsItselfTheMostHurt()
        {
            Hall();
            Passed(1002, 1);
            Enter(0, 1);
            Tap("tap UIMonsterDetail.OnClickCancel", "wait 2");
            SoliderBase knight = Units().Single(s => s is Solider_6008);
            // The red ally nearest the knight must be within its reach.
            SoliderBase ally = Units().Where(s => s.View.CampType == ECampType.Red && s != knight)
                .OrderBy(s => knight.View.GetDistance(s.View.transform)).First();
            Assert.True(knight.View.GetDistance(ally.View.transform) <= knight.Model.HitDistance);
            // At a quarter of its blood, the knight is more hurt than the ally at half, so within
            // 3 s the ally is healed above half.
            knight.Model.CurBlood = knight.Model.CurMaxBlood / 4;
            ally.Model.CurBlood = ally.Model.CurMaxBlood / 2;
            Tap("wait 3");
            Assert.True(ally.Model.CurBlood > ally.Model.CurMaxBlood / 2);
        }

        [Fact]
        public void AStunMetByAShorterOneLastsItsTimeLeft()
        {
            Hall();
            Enter(0, 0);
            SoliderBase boss = Fm.CampCtrl.RedCamp.Boss;
            Action<float> stun = seconds => boss.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.Giddy, seconds }, false);
            // A 2 s stun alone is over within 3 s.
            stun(2);
            Tap("wait 3");
            Assert.NotEqual(ESoliderState.BeCtrl, boss.SoliderState);
            stun(3);
            Tap("wait 0.5");
            // A 1 s stun alone would end 1.5 s after the first; the boss is still stunned at 2.5 s
            // and free by 3.5 s, when the 3 s stun ends.
            stun(1); // 2.5 s are left of the 3 s stun
            Tap("wait 2");
            Assert.Equal(ESoliderState.BeCtrl, boss.SoliderState);
            Tap("wait 1");
            Assert.NotEqual(ESoliderState.BeCtrl, boss.SoliderState);
        }

        [Fact]
        public void ASoldierViewTakenAgainFromThePoolLeavesTheHitEffectsOfItsLastLifeAlone()
        {
            Hall();
            Enter(0, 0);
            TapCard(0);
            SoliderBase first = Units().Single(s => s is Solider_1003);
            SoliderBase monster = Units().First(s => s is Solider_6001);
            first.BeAttack(monster, first.View.BodyPoint.position); // shows the monster's hit effect
            UnityEngine.GameObject effect = Enumerable.Range(0, Fm.UpEffectCont.childCount).Select(i => Fm.UpEffectCont.GetChild(i).gameObject)
                .Last(o => o.name == monster.View.OnAttackEffectName());
            Tap("wait 1");
            // A hit of its whole blood kills the first soldier.
            first.BeAttack(first.Model.CurBlood, first.View.BodyPoint.position);
            Tap("wait 2.5"); // the death played, and the card cooled down
            TapCard(0);
            SoliderBase second = Units().Single(s => s is Solider_1003);
            // The second summon reuses the first soldier's pooled view.
            Assert.Same(first.View, second.View);
            Guardian.BeAttack(monster, Guardian.View.BodyPoint.position); // the same effect shown again, on the guardian
            Assert.True(effect.activeSelf);
            second.BeAttack(second.Model.CurBlood, second.View.BodyPoint.position);
            // Killing the reused soldier leaves the effect, now shown on the guardian, active.
            Assert.True(effect.activeSelf);
        }

        [Fact]
        public void TheWerewolfsSweepHitsEveryFoeInReachWithItsSkillValueFacingLeftAndAKillSkipsNoOne()
        {
            Hall();
            Lineup(18);
            Enter(0, 0);
            TapCard(0);
            SoliderBase wolf = Units().Single(s => s is Solider_1018);
            SoliderBase boss = Fm.CampCtrl.RedCamp.Boss;
            wolf.View.transform.position = boss.View.transform.position + new UnityEngine.Vector3(0.5f, 0, 0); // past the boss: every foe is on its left
            Until(20, () => wolf.View.AttackAniName == "role_casting2"); // the sweep after the skill's strikes
            List<SoliderBase> monsters = Units().Where(s => s.View.CampType == ECampType.Red && s != boss).ToList();
            // All monsters but the boss are left with 1 blood.
            monsters.ForEach(s => s.Model.CurBlood = 1); // each falls to the sweep, one after another in the pool
            int blood = boss.Model.CurBlood;
            Until(1, () => boss.Model.CurBlood != blood);
            Assert.Equal(-1f, wolf.View.transform.localScale.x);
            // The sweep deals ceil(CurHit × SkillCurrentValue / 100) to the boss; a hit of 40 with
            // a value of 150 deals 60. Every monster in reach falls to it too.
            Assert.Equal(UnityEngine.Mathf.CeilToInt(wolf.Model.CurHit * wolf.SkillCtrl.OwnSkills[0].Model.SkillCurrentValue / 100f), blood - boss.Model.CurBlood);
            Assert.All(monsters, s => Assert.Equal(ESoliderState.Death, s.SoliderState));
        }

        [Fact]
        public void ASoldierKilledInItsDashStopsAndOneKnockedBackInItsStrikesStaysControlled()
        {
            Hall();
            Lineup(23, 15);
            Enter(0, 0);
            SoliderBase boss = Fm.CampCtrl.RedCamp.Boss;
            // All red units get 100000 blood.
            Units().Where(s => s.View.CampType == ECampType.Red).ToList().ForEach(s => s.Model.CurBlood = 100000); // foes that last till the skills
            TapCard(0);
            SoliderBase rhino = Units().Single(s => s is Solider_1023);
            Until(20, () => rhino.SoliderState == ESoliderState.Skill);
            rhino.Model.CurBlood = 1;
            rhino.BeAttack(boss, rhino.View.BodyPoint.position); // killed as its dash starts
            UnityEngine.Vector3 at = rhino.View.transform.position;
            // For 30 frames after its death, the rhino stays where it was killed and does not go
            // on with the dash.
            Frames(1, () => Assert.Equal(at, rhino.View.transform.position));
            Assert.Equal(ESoliderState.Death, rhino.SoliderState);

            TapCard(1);
            SoliderBase mage = Units().Single(s => s is Solider_1015);
            Until(20, () => mage.SoliderState == ESoliderState.Skill);
            // 9 frames into the mage's skill, it is knocked back left.
            Frames(0.3f, () => { });
            mage.StateCtrl.SwitchState(ESoliderState.BeCtrl, new object[] { ECtrlType.KnockBack, UnityEngine.Vector3.left }); // knocked back in its first strike, as Solider_6002 does
            Frames(0.3f, () => { }); // past the strike's half second, within the knockback
            // 9 frames later, the mage is still controlled and its pathfinding is in Knockback.
            Assert.Equal(ESoliderState.BeCtrl, mage.SoliderState);
            Assert.Equal(SideScrollerPathfinding.PathfindingState.Knockback, mage.View.Pathfinding.currentState);
            Until(1, () => mage.SoliderState != ESoliderState.BeCtrl); // free again once the knockback ends
        }
    }
}
