// The services the screens call (jobs J4 to J7): analytics, rewarded ads, cloud save records, sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using StandIn.Servers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test drives the game through Play's text commands and then checks three outputs: the
    /// screen text, the stats server's request log, and the console lines captured by Console.
    /// </summary>
    public class ServicesTests
    {
        // What the game prints on the console (the tracking SDK stand-in's lines) while it runs.
        static string Console(Action run)
        {
            // The process-wide console writer is swapped here, which only works because the
            // assembly attribute in Play turns off parallel tests.
            TextWriter old = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);
            try
            {
                run();
            }
            finally
            {
                // The old writer is restored in finally, so an assertion that fails inside run
                // does not leave later tests writing into this StringWriter.
                System.Console.SetOut(old);
            }
            return output.ToString();
        }

        // The stats server's log from entry `from` on, one request a line.
        static string StatsSince(int from)
        {
            // Skip(from) keeps only the entries added after the caller took the count; with from =
            // 5 and 8 entries, the last three are joined by newlines, so checks ignore requests
            // from earlier tests.
            return string.Join("\n", StandInServers.StatsLog.Skip(from));
        }

        // A player past the guide wins the first level by summoning its card: UIGameWin is open.
        static void WinFirstLevel()
        {
            // The step is written before Restart, so the new start reads it from the save.
            Game.Trunk.SaveMgr.SetGuideStep(999);
            Play.Restart();
            Play.Do("tap UIChapterGroup.OnClickEnterChapter", "wait 3");
            // Each round is one summon and 2 seconds; the loop stops at the win screen or after 90
            // rounds, and the Assert below reports a level that was never won instead of looping
            // forever.
            for (int i = 0; i < 90 && !Play.Screen().Contains("UIGameWin"); i++)
            {
                Play.Do("tap CardItem_Fight.OnClickSummon", "wait 2");
            }
            Assert.Contains("UIGameWin", Play.Screen());
        }

        // LCManager answers on the loop one frame after LeanCloud's task, which ends off the loop.
        static void WaitFor(Func<bool> done)
        {
            // At most 100 rounds, each of 0.1 s game time and 5 ms real time: the sleep lets the
            // off-loop task finish, and the wait lets the loop deliver its answer. Reaching the
            // limit returns silently, and the caller's assertions catch the missing answer.
            for (int i = 0; i < 100 && !done(); i++)
            {
                Play.Do("wait 0.1");
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void ARunsReportsReachTheStatsServerAndTheTrackingSdk()
        {
            Play.ToHall();
            Game.Trunk.SaveMgr.SetGuideStep(999); // past the guided first fight, which has no pause button
            // the camp is open after 2-5, with the bricks its level-up costs
            Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue = 1000;
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1002, 6);
            // The count is taken before the restart, so that start's login request falls inside
            // the checked window.
            int from = StandInServers.StatsLog.Count;
            string console = Console(() =>
            {
                // The restart runs inside Console so the tracking login line printed while
                // starting is captured.
                Play.Restart();
                Play.Do("tap UIHallPanel.OnClickTab CampTab", "tap UICampGroup.OnClickLevelUp", "wait 1",
                    "tap UIHallPanel.OnClickTab ShopTab", "tap UIShopGroup.OnClickCoinAdd", "wait 5",
                    "tap UIHallPanel.OnClickTab DefaultTab", "tap UIChapterGroup.OnClickLittleNode 0", "tap UIChapterGroup.OnClickEnterChapter", "wait 3",
                    "tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickBackHome", "wait 2");
            });
            string log = StatsSince(from);
            // The player id is read from the console's first JSON line, then each request below
            // must carry that same id.
            string userId = Regex.Match(console, "\\{\"userId\":(\\d+)").Groups[1].Value;
            Assert.Contains("/game/login?", log);
            Assert.Contains("str=Base.Up.2", log);
            Assert.Contains("userId=" + userId + "&adunit=YOUR_AD_UNIT_ID&status=1&position=Gold", log);
            Assert.Contains("/game/ad/close?", log);
            Assert.Contains("finished=1&duration=0&position=Gold", log);
            // The level comes from the start request, and the Start-, FailEnd- and lost end
            // (winlose=0) records must all name it.
            string level = Regex.Match(log, "/game/start\\?.*level=(\\d+)").Groups[1].Value;
            Assert.Contains("str=Start-" + level, log);
            Assert.Contains("str=FailEnd-" + level, log);
            Assert.Matches("/game/end\\?.*userId=" + userId + ".*battleId=[0-9a-f]{32}&.*winlose=0.*level=" + level, log);
            Assert.Contains("[Tracking] login accountId=" + Singleton<PlayerModel>.Ins.PlayerInfo.userId, console);
            Assert.Contains("[Tracking] adShow", console);
        }

        [Fact]
        public void AnAdGiftArrivesOnlyWhenTheAdPlaysAndAFailedAdTakesTheCallersFailureBranch()
        {
            Play.ToHall();
            // The first free coin ad plays: the shown coins go from 1K to 2.2K and one of three
            // free plays is used.
            Play.Do("tap UIHallPanel.OnClickTab ShopTab", "tap UIShopGroup.OnClickCoinAdd", "wait 5");
            string screen = Play.Screen();
            Assert.Contains("Coin: 2.2K", screen);
            Assert.Contains("CoinCountTxt: 免费次数:2/3", screen);
            Play.Do("tap UIGetRewardNew.OnClickCancel", "wait 1");

            // While this variable is set the ad fails. Setting it to null in finally removes it,
            // so later tests' ads play.
            Environment.SetEnvironmentVariable("AD_STANDIN_FAIL", "1");
            try
            {
                Play.Do("tap UIShopGroup.OnClickMoneyAdd", "wait 5");
                screen = Play.Screen();
                // The failed ad gives no money, leaves the free count at 3/3, and opens no reward
                // window.
                Assert.Contains("Money: 0", screen);
                Assert.Contains("MoneyCountTxt: 免费次数:3/3", screen);
                Assert.DoesNotContain("UIGetRewardNew", screen);

                // the win's double: the failure branch gives the plain reward and the way back
                WinFirstLevel();
                // The coins are read before the tap, so the check below counts only what the
                // failed double adds.
                int coins = Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue;
                Play.Do("tap UIGameWin.OnClickDouble", "wait 3");
                Assert.Contains("CountTxt: 200", Play.Screen());
                Assert.Equal(coins + 200, Singleton<PlayerModel>.Ins.PlayerInfo.CoinValue);
            }
            finally
            {
                Environment.SetEnvironmentVariable("AD_STANDIN_FAIL", null);
            }
        }

        [Fact]
        public void MutedMusicStopsAndStaysMutedAfterARestart()
        {
            Play.ToHall();
            Game.Trunk.SaveMgr.SetGuideStep(999); // past the guided first fight, which has no pause button
            Assert.Contains("playing: bgm_hall 60%", Play.Screen());
            // The music tap stops the hall track and the sound tap mutes effects. The restart
            // below shows both are kept in the save.
            Play.Do("tap UIChapterGroup.OnClickSetting", "tap UIHallSetting.OnClickMusic", "tap UIHallSetting.OnClickSound", "wait 1");
            Assert.DoesNotContain("bgm_hall", Play.Screen());

            Play.Restart();
            Assert.DoesNotContain("bgm_hall", Play.Screen());
            Assert.True(Game.Trunk.SoundMgr.IsEffectMute);
            // the fight's settings switch it back on
            Play.Do("tap UIChapterGroup.OnClickEnterChapter", "wait 3", "tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickMusic");
            Assert.Contains("playing: bgm_fight 60%", Play.Screen());
            Play.Restart();
            Assert.Contains("playing: bgm_hall 60%", Play.Screen());
        }

        [Fact]
        public void CloudRecordSetWithLCManagerComesBackAfterARestart()
        {
            Play.ToHall();
            List<string> answers = new List<string>();
            // Each answer is recorded as state plus text, and each WaitFor waits for exactly one
            // more answer so calls never overlap.
            Action<EMsgState, string> answer = (state, text) => answers.Add(state + " " + text);
            Game.Trunk.LCMgr.GetData("acc1", 10001, answer);
            WaitFor(() => answers.Count == 1);
            Game.Trunk.LCMgr.SetData("acc1", 10001, "{\"Lv\":2}", answer);
            WaitFor(() => answers.Count == 2);
            Game.Trunk.LCMgr.SetData("acc1", 10001, "{\"Lv\":3}", answer);
            WaitFor(() => answers.Count == 3);
            // The first read fails with empty text because nothing was stored yet; both writes
            // succeed.
            Assert.Equal(new[] { "ReceiveFailed ", "ReceiveSuccess ", "ReceiveSuccess " }, answers);

            Play.Restart();
            answers.Clear();
            Game.Trunk.LCMgr.GetData("acc1", 10001, answer);
            WaitFor(() => answers.Count == 1);
            Game.Trunk.LCMgr.GetData("acc2", 10001, answer);
            WaitFor(() => answers.Count == 2);
            Game.Trunk.LCMgr.GetData("acc1", 10002, answer);
            WaitFor(() => answers.Count == 3);
            // Only a one-second wait follows, and the list must still hold three entries, so this
            // read gives no answer in that time.
            Game.Trunk.LCMgr.GetData("acc1", 99999, answer);
            Play.Do("wait 1");
            // After the restart, only the exact account and id pair returns data, and it is the
            // second write's value.
            Assert.Equal(new[] { "ReceiveSuccess {\"Lv\":3}", "ReceiveFailed ", "ReceiveFailed " }, answers);
        }
    }
}
