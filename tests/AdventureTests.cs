// The adventure (stages of chapter 2001 with roguelike picks) and the trophy shop, played through the game's start.
using System;
using System.Collections.Generic;
using System.Linq;
using Fight;
using Game;
using Game.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts with Play.ToHall, drives the game with Play command strings, and checks the
    /// screen text that Play.Screen returns along with the models behind it.
    /// </summary>
    public class AdventureTests
    {
        static int Stages
        {
            // The number of stages is the length of the ChapterRisk config array, so the run loop
            // and the loss test follow the config rather than a fixed count.
            get { return Trunk.ConfigMgr.ChapterRiskData.ChapterRisk.Length; }
        }

        static bool Shows(string screen, string panel)
        {
            // A panel counts as open only when a whole screen line, with any trailing '\r'
            // trimmed, equals its name, so "UIRoguelike" does not match a line reading
            // "UIRoguelikeList".
            return screen.Split('\n').Any(line => line.TrimEnd('\r') == panel);
        }

        // Runs game time a second at a time until the panel is open (at most that many seconds).
        static string Until(string panel, int seconds)
        {
            string screen = Play.Screen();
            // The check comes before each wait, so an already open panel costs no game time; after
            // `seconds` one-second waits the assert fails and prints the last screen.
            for (int i = 0; i < seconds && !Shows(screen, panel); i++)
            {
                Play.Do("wait 1");
                screen = Play.Screen();
            }
            Assert.True(Shows(screen, panel), panel + " did not open:\n" + screen);
            return screen;
        }

        static string Tap(params string[] commands)
        {
            // Fails if the commands' output contains "tap: ". The raw Play.Do is used instead
            // where such output is expected, as for the hidden buy button below.
            string output = Play.Do(commands);
            Assert.DoesNotContain("tap: ", output);
            return output;
        }

        static ChoseRoguelikeInfo Pick(int id, int type)
        {
            // In these tests, type 1 picks are soldiers (id 1017) and type 2 picks are bonuses
            // (ids 101 to 401).
            return new ChoseRoguelikeInfo { id = id, type = type };
        }

        static int SavedPicks()
        {
            // Sums the count of every saved entry, so two picks of id 1017 add 2. It reads through
            // SaveMgr, so it counts what was saved.
            return Trunk.SaveMgr.GetRoguelike().AllRoguelikeInfos.Values.Sum(a => a.count);
        }

        static void ToShop()
        {
            // Opens the risk panel and then its shop, with one second of game time after each tap
            // for the panel to show.
            Tap("tap UIChapterGroup.OnClickRisk", "wait 1", "tap UIRisk.OnClickShop", "wait 1");
        }

        static List<RiskShopItem> Offers
        {
            // Read from the model on every use, so a reroll that replaces the list is seen, and an
            // older reference can be compared with NotSame.
            get { return RiskShopModel.Ins.RiskShopInfo.RiskShopItems; }
        }

        static string Describe(List<RiskShopItem> offers)
        {
            // One token per offer, as type:id x count $cost, plus "sold" once done; for example,
            // an unsold type 1 offer with id 3, count 5 and cost 100 gives "1:3x5$100". Equal
            // strings mean the same offers in the same order.
            return string.Join(",", offers.Select(a => a.type + ":" + a.id + "x" + a.count + "$" + a.cost + (a.done ? "sold" : "")));
        }

        // What the player holds of an offer's reward (cards of that card, the currency, equipment, skill pieces).
        static long Held(RiskShopItem offer)
        {
            PlayerInfo player = PlayerModel.Ins.PlayerInfo;
            switch (offer.type)
            {
                case 1:
                    CardInfo card = HoldCardModel.Ins.HoldCards.Find(a => a.Id == offer.id);
                    return card == null ? 0 : card.Count;
                case 2:
                    // Id 10001 is coins and 10002 is money; any other currency id falls to bricks.
                    return offer.id == 10001 ? player.CoinValue : offer.id == 10002 ? player.MoneyValue : player.BrickValue;
                case 3:
                    return HeroModel.Ins.HeroEquip.AllEquips.Count(a => a.ID == offer.id);
                default:
                    // Camp-skill piece offers carry the skill ID plus 40000, so offer 40002 reads
                    // the pieces of skill 2.
                    return CampSkillModel.Ins.campSkillInfos.Find(a => a.ID == offer.id - 40000).PieceCount;
            }
        }

        // The next start of the game is on a new day (the saved day tick is yesterday's).
        static void RestartNextDay()
        {
            // Today's midnight minus 86400 seconds is yesterday's midnight, so the saved day tick
            // lies in a past day when the game starts again.
            Trunk.SaveMgr.SaveNewDayTick(Game.Util.TimerUtil.GetTodayZeroSeconds() - 86400);
            Play.Restart();
        }

        /// <summary>
        /// Plays a whole run: every stage is won, one pick is taken between stages, and the last
        /// stage pays the cups and resets the run.
        /// </summary>
        [Fact]
        public void ARunPlaysEveryStageWithAPickBetweenAndEndsWithTheCups()
        {
            Play.ToHall();
            // two saved soldiers besides the starting one, so that every stage is won
            Trunk.Roguelike.SetChosed(new List<ChoseRoguelikeInfo> { Pick(1017, 1), Pick(1017, 1) });
            Tap("tap UIChapterGroup.OnClickRisk", "wait 1");
            Assert.Contains("riskTxt: 阶段:1", Play.Screen());
            // Entering waits 3 s for the first stage's fight to load before the loop reads its
            // screen.
            Tap("tap UIRisk.OnClickEnterRoguelike", "wait 3");

            string screen = null;
            // For every stage but the last, the loop waits up to 200 s for the pick panel and taps
            // choice stage-1 (stage 1 taps 0, stage 2 taps 1). It then expects PassedChapterId to
            // be stage+1 and exactly one more saved pick.
            for (int stage = 1; stage <= Stages; stage++)
            {
                screen = Play.Screen();
                Assert.Contains("ChapterDesc: 阶段 " + stage, screen);
                Assert.True(Shows(screen, "UIRoguelikeList"), screen);
                Assert.Contains("Child1: 步兵", screen);
                Assert.Contains("Child1: 雷法师", screen);
                // one camp a side: the last stage's camps are gone
                Assert.Equal(1, FightManager.Instance.CampCtrl.EnemyContent.childCount);
                Assert.Equal(1, FightManager.Instance.CampCtrl.OwnContent.childCount);
                if (stage == Stages)
                {
                    // The last stage ends on the win screen rather than the pick panel, so it is
                    // awaited after the loop.
                    break;
                }
                screen = Until("UIRoguelike", 200);
                Assert.False(Shows(screen, "UIGameWin"), screen);
                int picks = SavedPicks();
                Tap("tap UIRoguelike.OnClickRoguelike " + (stage - 1), "wait 3");
                Assert.Equal(stage + 1, Trunk.SaveMgr.GetRoguelike().PassedChapterId);
                Assert.Equal(picks + 1, SavedPicks());
            }

            // the last stage ends the run with the cups
            screen = Until("UIGameWin", 200);
            Assert.Contains("Child2: 8000", screen);
            Tap("tap UIGameWin.OnClickSure", "wait 1", "tap UIGetRewardNew.OnClickCancel", "wait 3");
            screen = Play.Screen();
            Assert.Contains("Cup: 8000", screen);
            Assert.Contains("riskTxt: 阶段:1", screen);
            RoguelikeModel saved = Trunk.SaveMgr.GetRoguelike();
            // After the cups are taken, the run is back at stage 1 and only the starting soldier
            // 1003 is left of the picks, so both soldiers 1017 are gone.
            Assert.Equal(1, saved.PassedChapterId);
            Assert.Equal(new[] { 1003 }, saved.AllRoguelikeInfos.Keys.ToArray());
        }

        [Fact]
        public void PicksRerollByAdUpToThreeTimesAndAllThreeAreTakenByAd()
        {
            Play.ToHall();
            Tap("tap UIChapterGroup.OnClickRisk", "wait 1", "tap UIRisk.OnClickEnterRoguelike");
            // The reroll counter starts at 0/3 on the first pick panel of the run.
            Assert.Contains("LeftCountTxt: 0/3", Until("UIRoguelike", 200));
            for (int i = 1; i <= 3; i++)
            {
                Tap("tap UIRoguelike.OnClickReset", "wait 4");
                Assert.Contains("LeftCountTxt: " + i + "/3", Play.Screen());
            }
            // A fourth reroll is refused with a message, and the counter stays at 3/3.
            Tap("tap UIRoguelike.OnClickReset");
            string screen = Play.Screen();
            Assert.Contains("刷新次数不足", screen);
            Assert.Contains("LeftCountTxt: 3/3", screen);

            // While AD_STANDIN_FAIL is set, the take-all does not go through: the panel stays open
            // and the saved picks stay at 1. The finally clears the variable even if the tap's
            // assert throws, so later taps are not affected.
            Environment.SetEnvironmentVariable("AD_STANDIN_FAIL", "1");
            try
            {
                Tap("tap UIRoguelike.OnClickAllGet", "wait 4");
            }
            finally
            {
                Environment.SetEnvironmentVariable("AD_STANDIN_FAIL", null);
            }
            Assert.True(Shows(Play.Screen(), "UIRoguelike"));
            Assert.Equal(1, SavedPicks());

            // Once the variable is cleared, the take-all saves all three offered picks (1 becomes
            // 4) and moves the run on to stage 2.
            Tap("tap UIRoguelike.OnClickAllGet", "wait 5");
            Assert.Equal(4, SavedPicks());
            Assert.Equal(2, Trunk.SaveMgr.GetRoguelike().PassedChapterId);
            screen = Play.Screen();
            Assert.False(Shows(screen, "UIRoguelike"), screen);
            Assert.Contains("ChapterDesc: 阶段 2", screen);
        }

        [Fact]
        public void ALossResetsTheRunCountsTheChallengeAndGivesTheConsolationUpToThreeTimesADay()
        {
            Play.ToHall();
            // a run come to the last stage with the starting soldier alone, which loses it
            Trunk.Roguelike.PassedChapterId = Stages;
            Trunk.SaveMgr.SaveRoguelike(Trunk.Roguelike);
            ChapterRisk last = Trunk.ConfigMgr.ChapterRiskData.ChapterRiskDic[Stages];
            Tap("tap UIChapterGroup.OnClickRisk", "wait 1", "tap UIRisk.OnClickEnterRoguelike");
            string screen = Until("UIGameWin", 200);
            foreach (int value in last.rewardValues1)
            {
                Assert.Contains("Child2: " + value, screen);
            }
            // The loss counts one challenge and resets the run to stage 1 before the rewards are
            // taken.
            Assert.Equal(1, PlayerModel.Ins.PlayerInfo.RiskChallengeCount);
            Assert.Equal(1, Trunk.SaveMgr.GetRoguelike().PassedChapterId);
            // Coins are read before collecting, so the gain can be checked against the 10001 entry
            // of rewardIds1; cups are compared as a total, starting from the new player's cups.
            long coin = PlayerModel.Ins.PlayerInfo.CoinValue;
            Tap("tap UIGameWin.OnClickSure", "wait 1", "tap UIGetRewardNew.OnClickCancel", "wait 3");
            Assert.Equal(last.rewardValues1[Array.IndexOf(last.rewardIds1, 10004)], PlayerModel.Ins.PlayerInfo.CupValue);
            Assert.Equal(coin + last.rewardValues1[Array.IndexOf(last.rewardIds1, 10001)], PlayerModel.Ins.PlayerInfo.CoinValue);
            Assert.Contains("riskTxt: 阶段:1", Play.Screen());

            // the fourth loss of the day goes straight back without a consolation
            PlayerModel.Ins.PlayerInfo.RiskChallengeCount = 3;
            // Only the in-memory run is moved to the last stage here; the count of 3 makes this
            // loss the fourth of the day.
            Trunk.Roguelike.PassedChapterId = Stages;
            int cups = PlayerModel.Ins.PlayerInfo.CupValue;
            Tap("tap UIRisk.OnClickEnterRoguelike", "wait 2");
            // Two seconds in, the fight is still playing; within 200 s the hall returns with no
            // win screen and no cups added.
            Assert.False(Shows(Play.Screen(), "UIHallPanel"));
            screen = Until("UIHallPanel", 200);
            Assert.Contains("riskTxt: 阶段:1", screen);
            Assert.False(Shows(screen, "UIGameWin"), screen);
            Assert.Equal(4, PlayerModel.Ins.PlayerInfo.RiskChallengeCount);
            Assert.Equal(cups, PlayerModel.Ins.PlayerInfo.CupValue);
        }

        [Fact]
        public void RoguelikeBonusesAddUpPerKindCappedPerPickAndGoToTheSummonedSoldiers()
        {
            Play.ToHall();
            List<ChoseRoguelikeInfo> picks = new List<ChoseRoguelikeInfo>();
            for (int i = 0; i < 6; i++)
            {
                // Six picks of 101 would make 60 but are capped at 50, and 102 adds 20 more, which
                // gives the TotalHit of 70 checked below.
                picks.Add(Pick(101, 2)); // +10 each, at most 50
            }
            picks.AddRange(new[] { Pick(102, 2), Pick(201, 2), Pick(301, 2), Pick(301, 2), Pick(401, 2) });
            Trunk.Roguelike.SetChosed(picks);
            // The totals are checked after a restart, so they are rebuilt from the saved picks.
            Play.Restart(); // as saved
            RoguelikeModel run = Trunk.Roguelike;
            Assert.Equal(new[] { 70, 10, 20, 10 }, new[] { run.TotalHit, run.TotalShield, run.TotalMaxBlood, run.TotalMoveSpeed });

            Tap("tap UIChapterGroup.OnClickRisk", "wait 1", "tap UIRisk.OnClickEnterRoguelike", "wait 2");
            SoliderModel summoned = FightManager.Instance.CampCtrl.BlueCamp.SoliderCtrl.SelfSoliderPool.Single().Model;
            // A soldier of the same card level built without bonuses, to scale from: hit ×1.7
            // (70%), max blood ×1.2 (20%), a shield of 10% of the current max blood, and speed
            // ×1.1 compared to 3 decimals. Ceiling rounding turns a base hit of 15 into 26 (25.5
            // rounded up).
            SoliderModel plain = new SoliderModel(1003, run.GetRoguelikeSoliderLv(3));
            Assert.Equal(UnityEngine.Mathf.CeilToInt(plain.BaseMaxHit * 1.7f), summoned.BaseMaxHit);
            Assert.Equal(UnityEngine.Mathf.CeilToInt(plain.BaseMaxBlood * 1.2f), summoned.BaseMaxBlood);
            Assert.Equal(UnityEngine.Mathf.CeilToInt(summoned.CurMaxBlood * 0.1f), summoned.ShieldValue);
            Assert.Equal(plain.MoveSpeed * 1.1f, summoned.MoveSpeed, 3);
        }

        [Fact]
        public void TheTrophyShopSellsAnOfferForCupsKeepsItSoldAndRefusesOneTooDear()
        {
            Play.ToHall();
            ToShop();
            // The cheapest offer is bought with exactly its cost in cups, so the cup total falls
            // to 0.
            int cheap = Offers.FindIndex(a => a.cost == Offers.Min(b => b.cost));
            RiskShopItem offer = Offers[cheap];
            PlayerModel.Ins.UpdateCup(offer.cost);
            long held = Held(offer);
            Tap("tap UIRiskShop.OnClickBuy " + cheap, "wait 1");
            Assert.Contains("CountTxt: " + offer.count, Play.Screen());
            Assert.Equal(0, PlayerModel.Ins.PlayerInfo.CupValue);
            Assert.Equal(held + offer.count, Held(offer));
            UnityEngine.Transform slot = Trunk.PanelMgr.Get<UIRiskShop>().ItemCont.GetChild(cheap);
            // A sold slot shows its second child and hides its first, the buy button.
            Assert.True(slot.GetChild(1).gameObject.activeSelf && !slot.GetChild(0).gameObject.activeSelf);
            Tap("tap UIGetRewardNew.OnClickCancel", "wait 1");
            Assert.Contains("is hidden", Play.Do("tap UIRiskShop.OnClickBuy " + cheap)); // the sold offer's buy button is gone

            // Any other offer; with no cups left, its purchase is refused and leaves both the
            // holdings and its sold flag as they were.
            int dear = cheap == 0 ? 1 : 0;
            held = Held(Offers[dear]);
            Tap("tap UIRiskShop.OnClickBuy " + dear, "wait 1");
            Assert.Contains("奖杯数量不足", Play.Screen());
            Assert.Equal(0, PlayerModel.Ins.PlayerInfo.CupValue);
            Assert.Equal(held, Held(Offers[dear]));
            Assert.False(Offers[dear].done);

            // the same offers, the bought one sold, until the day is over
            string offers = Describe(Offers);
            // A restart on the same day keeps the offers and their order, and the bought slot
            // stays marked as sold.
            Play.Restart();
            ToShop();
            Assert.Equal(offers, Describe(Offers));
            slot = Trunk.PanelMgr.Get<UIRiskShop>().ItemCont.GetChild(cheap);
            Assert.True(slot.GetChild(1).gameObject.activeSelf);
        }

        [Fact]
        public void TheTrophyShopRerollsByAdThreeTimesADayFiveMinutesApart()
        {
            Play.ToHall();
            ToShop();
            string offers = Describe(Offers);
            // With AD_STANDIN_FAIL set, the reroll neither counts nor changes the offers; the
            // finally clears the variable whatever happens.
            Environment.SetEnvironmentVariable("AD_STANDIN_FAIL", "1");
            try
            {
                Tap("tap UIRiskShop.OnClickRefresh", "wait 4");
            }
            finally
            {
                Environment.SetEnvironmentVariable("AD_STANDIN_FAIL", null);
            }
            Assert.Contains("Counter: 0/3", Play.Screen());
            Assert.Equal(offers, Describe(Offers));

            List<RiskShopItem> before = Offers;
            // The shop's day stamp is put 86400−5 seconds in the past, so its day runs out 5 s
            // from now.
            RiskShopModel.Ins.RiskShopInfo.timeStemp = Game.Util.TimerUtil.GetNowSeconds() - 86400 + 5; // the day's countdown ends during the cooldown
            Tap("tap UIRiskShop.OnClickRefresh", "wait 4");
            Assert.Contains("Counter: 1/3", Play.Screen());
            Assert.NotSame(before, Offers);
            Assert.Equal(6, Offers.Count);
            Assert.True(Trunk.PanelMgr.Get<UIRiskShop>().CDObj.activeSelf);
            // A second tap during the cooldown is not counted.
            Tap("tap UIRiskShop.OnClickRefresh", "wait 4");
            Assert.Contains("Counter: 1/3", Play.Screen());

            for (int i = 2; i <= 3; i++)
            {
                // 310 s is more than the five-minute cooldown, so the cooldown display is gone
                // before each further reroll.
                Play.Do("wait 310");
                Assert.False(Trunk.PanelMgr.Get<UIRiskShop>().CDObj.activeSelf);
                Tap("tap UIRiskShop.OnClickRefresh", "wait 4");
                string cooldown = Play.Screen();
                Assert.Contains("Counter: " + i + "/3", cooldown);
                if (i < 3) // the third leaves no cooldown
                {
                    Assert.Matches("RefreshTimer: 0(5:00|4:5)", cooldown); // redrawn each second since the day's end, it still ticks once a second
                }
            }
            Play.Do("wait 310");
            // After three rerolls, a fourth is refused with a message and the counter stays at
            // 3/3.
            Tap("tap UIRiskShop.OnClickRefresh");
            string screen = Play.Screen();
            Assert.Contains("最多刷新三次", screen);
            Assert.Contains("Counter: 3/3", screen);
        }

        [Fact]
        public void OffersRenewEachDayByTheirWeightsLeavingTheLockedKindsOut()
        {
            Play.ToHall();
            ToShop();
            // A reroll first, so the captured offers differ from what each new day draws.
            Tap("tap UIRiskShop.OnClickRefresh", "wait 4");
            string offers = Describe(Offers);
            // the hero (chapter 1004) and the camp (SysUnlock 200) are locked: cards and coins only, also
            // when the new day's offers are drawn as the hall opens
            for (int day = 0; day < 2; day++)
            {
                RestartNextDay();
                ToShop();
                Assert.Contains("Counter: 0/3", Play.Screen());
                Assert.NotEqual(offers, Describe(Offers));
                // Each new day resets the counter and draws unsold offers of types 1 and 2 only,
                // since the hero and the camp are locked.
                Assert.All(Offers, a => Assert.True(a.type <= 2 && !a.done));
            }
            // With equipment and camp pieces locked, the weights 40 and 25 share 65, which gives
            // about 0.615 and 0.385.
            Kinds(40 / 65.0, 25 / 65.0, 0, 0);

            PlayerModel.Ins.UpdateChapterNode(1004, 1);
            Play.Restart(); // the progress is read at the next start, as after the fight that made it
            // With chapter 1004 passed and read at the restart, all four kinds are offered by
            // weights 40, 25, 15 and 20 out of 100.
            Kinds(0.40, 0.25, 0.15, 0.20);

            // the camp-skill pieces by the skill odds (35, 35, 30)
            int[] skills = new int[3];
            for (int i = 0; i < 4000; i++)
            {
                // Skill piece ids run from 40001 to 40003 and map to indices 0 to 2; only the
                // first and third shares are checked, each within ±0.03.
                skills[RiskShopModel.Ins.GetRiskShopSkill().id - 40001]++;
            }
            Assert.InRange(skills[0] / 4000.0, 0.32, 0.38);
            Assert.InRange(skills[2] / 4000.0, 0.27, 0.33);
        }

        // The share of each kind (card, coins, equipment, camp-skill pieces) in 4000 offers drawn.
        static void Kinds(params double[] shares)
        {
            int[] kinds = new int[4];
            for (int i = 0; i < 4000; i++)
            {
                // Offer types 1 to 4 map to indices 0 to 3. With 4000 draws at a share of 0.4, one
                // standard deviation is about 0.0077, so the ±0.03 band is about four of them.
                kinds[RiskShopModel.Ins.GetRiskShopItem().type - 1]++;
            }
            for (int k = 0; k < 4; k++)
            {
                Assert.InRange(kinds[k] / 4000.0, shares[k] - 0.03, shares[k] + 0.03);
            }
        }
    }
}
