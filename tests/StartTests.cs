/*
 * Boots new players to the hall and restarts them on the same save, then checks what survives a
 * restart: the real-name pass, energy, save records, config tables, and timers that fire on game
 * time. NewPlayer and ToHall each give a fresh temp save folder, and Restart starts again on that
 * folder. Results are read from the screen text, from the stats server's request log, and from the
 * managers reached through Game.Trunk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using StandIn.Servers;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void BootsThroughLoginLoadingAndRealNameToTheHall()
        {
            // A new player reaches the hall at level 1 with 50/50 energy and 1K coins, and the
            // loading and real-name panels are closed.
            Play.ToHall();
            string screen = Play.Screen();
            Assert.Contains("UIHallPanel", screen);
            Assert.Contains("Lv: 1", screen);
            Assert.Contains("Energy: 50/50", screen);
            Assert.Contains("Coin: 1K", screen);
            Assert.DoesNotContain("UIRealName", screen);
            Assert.DoesNotContain("UILoading", screen);
        }

        const string RealName = "Trunk/Canvas/NormalLayer/UIRealName/";

        /// <summary>
        /// The request log is shared by all tests, so callers compare the count before and after
        /// instead of checking a total.
        /// </summary>
        static int IdChecks()
        {
            return StandInServers.StatsLog.Count(line => line.StartsWith("/game/idcard"));
        }

        [Fact]
        public void SecondStartSkipsTheRealNameCheckAndShowsWhatTheFirstLeft()
        {
            Play.ToHall();
            Game.Trunk.SaveMgr.SetGuideStep(999); // past the guided first fight, which has no pause button
            Play.Do("tap UIChapterGroup.OnClickEnterChapter", "wait 2", "tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickBackHome", "wait 620");
            Assert.Contains("Energy: 47/50", Play.Screen());
            Play.Restart();
            string screen = Play.Screen();
            Assert.Contains("UIHallPanel", screen);
            Assert.DoesNotContain("UIRealName", screen);
            Assert.Contains("Energy: 47/50", screen); // the clock goes on from where the first start stopped
        }

        [Fact]
        public void EnergyComesBackAfterARestartOnlyForTheTimeBelowFull()
        {
            Play.ToHall();
            // One point spent comes back within 300 seconds of game time.
            Singleton<PlayerModel>.Ins.UpdateEnergy(-1);
            Assert.Contains("Energy: 50/50", Play.Do("wait 300", "screen"));
            // full for 15 minutes, then 5 spent: a start a minute later gives none of them back
            Play.Do("wait 900");
            Singleton<PlayerModel>.Ins.UpdateEnergy(-5);
            Play.Do("wait 60");
            Play.Restart();
            // 45 is 50 minus the 5 spent, so the restart adds nothing for either the 900 seconds
            // at full or the 60 seconds below it.
            Assert.Contains("Energy: 45/50", Play.Screen());
        }

        [Fact]
        public void RealNameRefusesAWrongIdNumberAndPassesWhenTriedAgain()
        {
            Play.NewPlayer();
            // This Id is refused and the failure object is shown.
            Play.Do("tap " + RealName + "Name 张三", "tap " + RealName + "Id 110105194912310021", "tap UIRealName.OnClickSure", "wait 1");
            Assert.Contains("FailedObj (shown)", Play.Screen());

            // After the failure, Sure is tapped once before the Id is retyped, and by the next
            // check the failure object is gone.
            Play.Do("tap UIRealName.OnClickSure", "tap " + RealName + "Id 11010519491231002X", "tap UIRealName.OnClickSure", "wait 1");
            string screen = Play.Screen();
            Assert.Contains("SuccessObj (shown)", screen);
            Assert.DoesNotContain("FailedObj", screen);
            // From the success state, one more Sure and 2 seconds reach the hall.
            Play.Do("tap UIRealName.OnClickSure", "wait 2");
            Assert.Contains("UIHallPanel", Play.Screen());
        }

        [Fact]
        public void RealNameRefusesAnEmptyFieldAtOnceAndAsksEveryStartUntilPassed()
        {
            Play.NewPlayer();
            int checks = IdChecks();
            Play.Do("tap UIRealName.OnClickSure", "tap " + RealName + "Name 张三", "tap UIRealName.OnClickSure", "wait 1");
            Play.Restart();
            Play.Do("tap " + RealName + "Id 11010519491231002X", "tap UIRealName.OnClickSure", "wait 1");
            // The count is unchanged, so none of the Sure taps above, whether with empty fields or
            // after the restart, sent an id request.
            Assert.Equal(checks, IdChecks());
            string screen = Play.Screen();
            Assert.DoesNotContain("FailedObj", screen);
            Assert.DoesNotContain("SuccessObj", screen);
            Assert.DoesNotContain("UIHallPanel", screen);

            // a refused check is asked again at the next start
            Play.Do("tap " + RealName + "Name 张三", "tap " + RealName + "Id 11010519491231002Y", "tap UIRealName.OnClickSure", "wait 1");
            // A complete but refused attempt sends exactly one request, and the restart after it
            // opens the real-name panel again.
            Assert.Equal(checks + 1, IdChecks());
            Play.Restart();
            screen = Play.Screen();
            Assert.Contains("UIRealName", screen);
            Assert.DoesNotContain("UIHallPanel", screen);
        }

        [Fact]
        public void SavedRecordsComeBackThroughTheirEasySaveTypesAfterARestart()
        {
            Play.ToHall();
            // One record of each saved kind is written, then the restart forces every one to be
            // read back from disk.
            SaveManager save = Game.Trunk.SaveMgr;
            PlayerInfo player = Singleton<PlayerModel>.Ins.PlayerInfo;
            player.Name = "李四";
            player.CoinValue = 4321;
            player.MaxLv = true;
            save.SavePlayerInfo(player);
            save.SaveShopItemInfo(9999, new ShopItemInfo { itemId = 9999, buyCount = 2, buyCount2 = 1, buyTime = 1700000000L });
            RiskShopInfo risk = new RiskShopInfo { timeStemp = 86400L, timeRefresh = 99L, refreshCount = 2 };
            risk.RiskShopItems.Add(new RiskShopItem { id = 5, type = 3, type2 = 2, quality = 4, count = 1, cost = 30, done = true });
            save.SetRiskShopInfo(risk);
            RoguelikeModel rogue = new RoguelikeModel { PassedChapterId = 3, TotalHit = 7 };
            rogue.AllRoguelikeInfos.Add(101, new RoguelikeInfoData(101, 2) { count = 2 });
            save.SaveRoguelike(rogue);
            save.SaveTaskInfo(new TaskInfo { TaskId = 7, TaskState = 1 });
            MathUtil.TimeRewardInfo idle = new MathUtil.TimeRewardInfo { RewardTime = 123L };
            idle.TimeRewards.Add(new MathUtil.TimeReward { RewardId = 10001, RewardValue = 50, RewardQuality = 2 });
            save.SaveTimeRewards(idle);

            Play.Restart();
            save = Game.Trunk.SaveMgr;
            PlayerInfo p = save.GetPlayerInfo();
            // Comparing a tuple checks all fields at once, including that the player's userId
            // survives.
            Assert.Equal(("李四", 4321, true, player.userId), (p.Name, p.CoinValue, p.MaxLv, p.userId));
            ShopItemInfo shop = save.GetShopItemInfo(9999);
            Assert.Equal((9999, 2, 1, 1700000000L), (shop.itemId, shop.buyCount, shop.buyCount2, shop.buyTime));
            RiskShopInfo r = save.GetRiskShopInfo();
            Assert.Equal((86400L, 99L, 2), (r.timeStemp, r.timeRefresh, r.refreshCount));
            RiskShopItem item = Assert.Single(r.RiskShopItems);
            Assert.Equal((5, 3, 2, 4, 1, 30, true), (item.id, item.type, item.type2, item.quality, item.count, item.cost, item.done));
            RoguelikeModel g = Game.Trunk.Roguelike;
            Assert.Equal((3, 7), (g.PassedChapterId, g.TotalHit));
            // After the restart, key 1003 is there next to the saved 101. OrderBy makes the check
            // independent of dictionary order.
            Assert.Equal(new[] { 101, 1003 }, g.AllRoguelikeInfos.Keys.OrderBy(k => k));
            Assert.Equal(2, g.AllRoguelikeInfos[101].count);
            // Same, not Equal: the loaded entry refers to the very config row object with id 101,
            // so the record is relinked to the loaded config and not to a copy.
            Assert.Same(Game.Trunk.ConfigMgr.RoguelikeData.RoguelikeDic[101], g.AllRoguelikeInfos[101].roguelike);
            TaskInfo task = save.GetTaskInfo();
            Assert.Equal((7, 1), (task.TaskId, task.TaskState));
            MathUtil.TimeRewardInfo t = save.GetTimeRewards();
            MathUtil.TimeReward reward = Assert.Single(t.TimeRewards);
            Assert.Equal((123L, 10001, 50, 2), (t.RewardTime, reward.RewardId, reward.RewardValue, reward.RewardQuality));

            // every task done is saved as null and stays so
            save.SaveTaskInfo(null);
            Play.Restart();
            Assert.Null(Game.Trunk.SaveMgr.GetTaskInfo());
        }

        [Fact]
        public void ConfigTablesFillEveryRowArrayAndItsIdDictionary()
        {
            Play.ToHall();
            Dictionary<string, JArray> sheets = new Dictionary<string, JArray>();
            // Each file under the save's Configs folder is a JSON object of sheet name to row
            // array. A sheet name seen twice keeps the last file's rows.
            foreach (string file in Directory.GetFiles(Path.Combine(Play.DataPath, "Configs")))
            {
                foreach (JProperty sheet in JObject.Parse(File.ReadAllText(file)).Properties())
                {
                    sheets[sheet.Name] = (JArray)sheet.Value;
                }
            }
            int checkedSheets = 0;
            // A property counts as a table when its type has a public array field and a sheet
            // named after that type. Its dictionary is the field named after the array plus "Dic".
            foreach (PropertyInfo property in typeof(Game.ConfigManager).GetProperties())
            {
                FieldInfo rowsField = property.PropertyType.GetFields().FirstOrDefault(f => f.FieldType.IsArray);
                if (rowsField == null || !sheets.ContainsKey(property.PropertyType.Name))
                {
                    continue;
                }
                object data = property.GetValue(Game.Trunk.ConfigMgr);
                Array rows = (Array)rowsField.GetValue(data);
                IDictionary dic = (IDictionary)property.PropertyType.GetField(rowsField.Name + "Dic").GetValue(data);
                JArray expected = sheets[property.PropertyType.Name];
                Assert.Equal(expected.Count, rows.Length);
                for (int i = 0; i < rows.Length; i++)
                {
                    object row = rows.GetValue(i);
                    // Each row must be the same object as the one stored in the dictionary under
                    // its ID.
                    Assert.Same(row, dic[row.GetType().GetField("ID").GetValue(row)]);
                    foreach (JProperty cell in ((JObject)expected[i]).Properties())
                    {
                        FieldInfo field = row.GetType().GetField(cell.Name);
                        // Each cell is converted to the field's type and then both sides back to
                        // JSON, so values compare after the same conversion. The message names the
                        // property, row and column.
                        Assert.True(JToken.DeepEquals(JToken.FromObject(cell.Value.ToObject(field.FieldType)), JToken.FromObject(field.GetValue(row))),
                            property.Name + " row " + i + " " + cell.Name);
                    }
                }
                checkedSheets++;
            }
            // At least 30 sheets must match, so tables that are quietly skipped by the checks
            // above cannot let the test pass.
            Assert.True(checkedSheets >= 30, checkedSheets + " sheets");

            // a start whose downloads fail goes on with the tables the last start saved
            string url = Environment.GetEnvironmentVariable("GAME_CONFIG_URL");
            // The restart runs with the config URL pointing one folder deeper, and finally puts
            // the old URL back for later tests.
            Environment.SetEnvironmentVariable("GAME_CONFIG_URL", url + "gone/");
            try
            {
                Play.Restart();
            }
            finally
            {
                Environment.SetEnvironmentVariable("GAME_CONFIG_URL", url);
            }
            Assert.Contains("UIHallPanel", Play.Screen());
        }

        [Fact]
        public void TimersRunOnceOrInALoopAndStopWhenCleared()
        {
            Play.ToHall();
            TimerManager timers = Game.Trunk.TimerMgr;
            int once = 0, loop = 0, self = 0, selfId = 0;
            int onceId = timers.DoOnce(500, () => once++);
            int loopId = timers.DoLoop(200, () => loop++);
            // The callback reads selfId when it fires, which is after the assignment, so it clears
            // its own timer on the third call.
            selfId = timers.DoLoop(100, () =>
            {
                if (++self == 3)
                {
                    timers.ClearTimer(selfId);
                }
            });
            // the unset ids that screens clear touch no timer
            timers.ClearTimer(0);
            timers.ClearTimer(-1);
            // All three ids are positive and different, and clearing 0 or -1 stopped none of them.
            Assert.Equal(3, new[] { onceId, loopId, selfId }.Where(id => id > 0).Distinct().Count());

            // At 0.45 s the 500 ms timer has not fired, the 200 ms loop has fired at 0.2 and 0.4,
            // and the 100 ms loop stopped itself after three calls.
            Play.Do("wait 0.45");
            Assert.Equal((0, 2, 3), (once, loop, self));
            Play.Do("wait 0.65");
            // At 1.1 s in total, the single timer fired once at 0.5, and the loop has fired five
            // times at 0.2 through 1.0.
            Assert.Equal((1, 5, 3), (once, loop, self));
            timers.ClearTimer(loopId);
            Play.Do("wait 1");
            // After clearing the loop, a further second changes none of the counts.
            Assert.Equal((1, 5, 3), (once, loop, self));
        }
    }
}
