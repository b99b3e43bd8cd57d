// The hall's header, energy refill, cards, shop, settings and new-player guide (J8, J9, J12, J13, J20, J21).
using System.Collections.Generic;
using System.Linq;
using Game;
using Xunit;

namespace Tests
{
    public class HallTests
    {
        /// <summary>
        /// Builds the tap command for the OnClickCard handler of the CardItem whose CardId equals
        /// id; for example, Card(3) gives "tap CardItem[CardId=3].OnClickCard".
        /// </summary>
        static string Card(int id)
        {
            return "tap CardItem[CardId=" + id + "].OnClickCard";
        }

        /// <summary>
        /// Passes every id, repeats included, to HoldCardModel.UpdateCards; the tests count repeats
        /// as pieces, so after GiveCards(3, 3, 3, 3, 3) card 3's info shows CollectTxt 5/2.
        /// </summary>
        static void GiveCards(params int[] ids)
        {
            Singleton<HoldCardModel>.Ins.UpdateCards(ids.ToList());
        }

        static PlayerInfo Player
        {
            // Reads the live PlayerInfo from the PlayerModel singleton on each access, so asserts
            // see values changed by the latest taps, saves and restarts.
            get { return Singleton<PlayerModel>.Ins.PlayerInfo; }
        }

        // The qualities of the cards that the open UISummonSuccess shows.
        static List<int> Summoned(string screen)
        {
            // Keeps only the text from the last "UISummonSuccess\n" header on, so an earlier
            // result panel in the same dump is not counted; with no such header, LastIndexOf gives
            // -1 and Substring throws.
            string part = screen.Substring(screen.LastIndexOf("UISummonSuccess\n"));
            List<int> qualities = new List<int>();
            // Each configured card's name is searched for as a "Child2: " line; every match adds
            // that card's quality, so three equal cards give three entries, listed in table order
            // rather than screen order.
            foreach (Card card in Trunk.ConfigMgr.CardData.Card)
            {
                int at = 0;
                // The trailing newline keeps a name from also matching a longer name that begins
                // with it.
                while ((at = part.IndexOf("Child2: " + card.Name + "\n", at)) >= 0)
                {
                    qualities.Add(card.Quality);
                    // Stepping one past the match start makes the next IndexOf find the following
                    // occurrence instead of the same one forever.
                    at++;
                }
            }
            return qualities;
        }

        [Fact]
        public void HeaderOpensPlayerInfoAndRefusesLockedTabs()
        {
            Play.ToHall();
            // The one-second wait lets the info panel open before the screen dump is taken.
            string s = Play.Do("tap UIHallPanel.OnClickHead", "wait 1", "screen");
            Assert.Contains("NameTxt: 阿童木", s);
            Assert.Contains("LvTxt: 1", s);
            Assert.Contains("ExpTxt: 0/60", s);
            Assert.Contains("BloodTxt: +0%", s);

            // A locked tab answers with a tip whose Content gives the stage to clear; the tab
            // itself does not open.
            s = Play.Do("tap UIPlayerInfo.OnClikCancel", "tap UIHallPanel.OnClickTab CampTab", "screen");
            Assert.Contains("Content: 通关2-5解锁", s);
            s = Play.Do("wait 3", "tap UIHallPanel.OnClickTab HeroTab", "screen");
            Assert.Contains("Content: 通关3-8解锁", s);
            // TaskTxt still being present shows the hall's default view stayed in place behind the
            // refusal.
            Assert.Contains("TaskTxt:", s);
            s = Play.Do("wait 3", "tap UIHallPanel.OnClickTab ShopTab", "screen");
            // The shop tab is not locked: it opens, and the common summon count starts at 3/3.
            Assert.Contains("commonSummonLeftTxt: 剩余3/3", s);
            Assert.DoesNotContain("TaskTxt:", s);

            // 3-8 open, not passed: the map shows it and the hero stays locked
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1003, 7);
            // Restart rebuilds the hall from the save, so the changed chapter progress is read
            // fresh.
            Play.Restart();
            s = Play.Do("screen", "tap UIHallPanel.OnClickTab HeroTab", "screen");
            Assert.Contains("Index: 8", s);
            Assert.Contains("Content: 通关3-8解锁", s);

            // 3-8 passed: the hero tab opens
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1004, 0);
            Play.Restart();
            s = Play.Do("tap UIHallPanel.OnClickTab HeroTab", "screen");
            Assert.DoesNotContain("UITip", s);
            Assert.DoesNotContain("TaskTxt:", s);
        }

        [Fact]
        public void CardLevelUpSpendsPiecesAndCoinsAndItsExpLevelsThePlayerUp()
        {
            Play.ToHall();
            GiveCards(3, 3, 3, 3, 3);
            string s = Play.Do("tap UIHallPanel.OnClickTab SoliderTab", Card(3), "wait 1", "screen");
            // Five pieces are held and two are needed for the next level.
            Assert.Contains("CollectTxt: 5/2", s);
            Assert.Contains("CostCoinTxt: 100", s);
            Assert.Contains("LvExpRewardTxt: 升级后召唤师经验+30", s);

            // 2 pieces and 100 coins: level 2, 30 exp
            s = Play.Do("tap UISoliderCardInfo.OnClickLvUp", "wait 1", "screen");
            // 5 - 2 = 3 pieces remain and the next level needs 3; the coins drop from 1000 to 900.
            Assert.Contains("CollectTxt: 3/3", s);
            Assert.Contains("Coin: 900", s);
            // 30 exp of the 60 that level 1 needs is shown as 50%.
            Assert.Contains("Exp: [50%]", s);
            Assert.DoesNotContain("UIPlayerLvUp", s);
            // 3 pieces and 400 coins: level 3, 40 exp, and the player reaches level 2 (60 exp)
            s = Play.Do("tap UISoliderCardInfo.OnClickLvUp", "wait 1", "screen");
            // 3 - 3 = 0 pieces and 900 - 400 = 500 coins remain.
            Assert.Contains("CollectTxt: 0/4", s);
            Assert.Contains("Coin: 500", s);
            Assert.Contains("Lv: 2", s);
            // 30 + 40 = 70 exp; 60 of it reaches level 2, and the other 10 out of 100 shows as
            // 10%.
            Assert.Contains("Exp: [10%]", s);
            Assert.Contains("UIPlayerLvUp", s);
            Assert.Equal(300, Player.FightValue); // the saved fight value follows the card's level

            // too few pieces: nothing is spent
            s = Play.Do("wait 2", "tap UIPlayerLvUp.OnClickCancel", "tap UISoliderCardInfo.OnClickLvUp", "wait 1", "screen");
            // With 0 of 4 pieces, the level-up is refused with a tip.
            Assert.Contains("Content: 角色升级所需的数量不足", s);
            // enough pieces, 500 of the 900 coins: nothing is spent
            GiveCards(3, 3, 3, 3);
            // Closing and reopening the card refreshes its info panel, so the four new pieces show
            // before the tap.
            s = Play.Do("wait 3", "tap UISoliderCardInfo.OnClickCancel", Card(3), "wait 1", "tap UISoliderCardInfo.OnClickLvUp", "wait 1", "screen");
            Assert.Contains("Content: 金币不足!", s);
            // The refused level-up spent nothing: the pieces stay at 4/4 and the card stays at
            // level 3.
            Assert.Contains("CollectTxt: 4/4", s);
            Assert.Contains("LvTxt: <color=#67340F>3</color>", s);

            // After a restart, the player level, exp, card pieces and coins all come back from the
            // save.
            Play.Restart();
            s = Play.Do("tap UIHallPanel.OnClickHead", "wait 1", "screen");
            Assert.Contains("Lv: 2", s);
            Assert.Contains("ExpTxt: 10/100", s);
            // At player level 2, the blood bonus reads +2%, up from +0% at level 1.
            Assert.Contains("BloodTxt: +2%", s);
            Assert.Contains("CardPieceCount: 4/4", Play.Do("tap UIPlayerInfo.OnClikCancel", "tap UIHallPanel.OnClickTab SoliderTab", "screen"));
        }

        [Fact]
        public void CardsSortShowTheirInfoAndDetailAndJoinTheLineup()
        {
            Play.ToHall();
            GiveCards(2, 10, 4, 5, 11);
            // Card 3 is levelled up directly in the model before the restart, so its new level is
            // saved and shown.
            Singleton<HoldCardModel>.Ins.LvUpCard(3, 0);
            Play.Restart();
            Trunk.ConfigMgr.CardData.Card[11].State = 0; // a card turned off in the table is left out, the cards after it are not
            // by quality: 投石手 (quality 3) first; by level: 步兵 (level 2) first
            string s = Play.Do("tap UIHallPanel.OnClickTab SoliderTab", "screen");
            // 23 is the table's 24 cards minus the one switched off above; six cards are held.
            Assert.Contains("CardCollectTxt: 6/23", s);
            // The first LevelTxt in the dump belongs to the first card in the list, so its level
            // and colour show which sort is active.
            Assert.StartsWith("LevelTxt: <color=#9D541F>1", s.Substring(s.IndexOf("LevelTxt:")));
            // The sort button switches from quality order to level order, which puts the level-2
            // card first.
            s = Play.Do("tap UICardGroup.OnClickSort", "screen");
            Assert.StartsWith("LevelTxt: <color=#67340F>2", s.Substring(s.IndexOf("LevelTxt:")));

            s = Play.Do(Card(10), "wait 1", "screen");
            Assert.Contains("NameTxt: 投石手", s);
            Assert.Contains("FightTxt: 300", s);
            // The detail panel opens on top of the card info and shows the card's range type.
            s = Play.Do("tap UISoliderCardInfo.OnClickDetail", "wait 1", "screen");
            Assert.Contains("UISoliderDetail", s);
            Assert.Contains("AreaTxt: 远程", s);

            // into the free slot: the lineup's fight grows by the card's 300
            Assert.Contains("Fight: 450", s);
            // Tapping OnClickFight with a free slot puts the card in the lineup and closes its
            // info panel: 450 + 300 = 750.
            s = Play.Do("tap UISoliderDetail.OnClickCancel", "tap UISoliderCardInfo.OnClickFight", "wait 1", "screen");
            Assert.DoesNotContain("UISoliderCardInfo", s);
            Assert.Contains("Fight: 750", s);
            // Three more cards go into the lineup, filling all five slots; the restart then checks
            // that the total of 1250 was saved.
            Play.Do(Card(4), "wait 1", "tap UISoliderCardInfo.OnClickFight", "wait 1", Card(2), "wait 1", "tap UISoliderCardInfo.OnClickFight", "wait 1");
            Play.Do(Card(5), "wait 1", "tap UISoliderCardInfo.OnClickFight", "wait 1");
            Play.Restart();
            Assert.Contains("Fight: 1250", Play.Screen());

            // the lineup is full: the chosen card replaces the one in the slot tapped (步兵, fight 200)
            s = Play.Do("tap UIHallPanel.OnClickTab SoliderTab", Card(11), "wait 1", "tap UISoliderCardInfo.OnClickFight", "wait 1", "tap UICardGroup.OnClickToFight FightCardContents0", "wait 1", "screen");
            // 1250 - 200 for the replaced card + 100 for card 11 = 1150, and the restart shows
            // this total was saved.
            Assert.Contains("Fight: 1150", s);
            Play.Restart();
            Assert.Contains("Fight: 1150", Play.Screen());

            // a lineup card moved to another slot leaves its old one and takes the other card's place
            CardInfo moved = Singleton<HoldCardModel>.Ins.FightCards[0];
            // CardPot % 5 + 1 moves to the next slot in a cycle: slot 2 goes to 3, and slot 5 goes
            // back to 1.
            Singleton<HoldCardModel>.Ins.CardToFight(moved, moved.CardPot % 5 + 1);
            // The count drops from five to four because the card that held the target slot leaves
            // the lineup.
            Assert.Equal(4, Singleton<HoldCardModel>.Ins.FightCards.Count);
            // The moved card is in the lineup only once, so its old slot did not keep a copy.
            Assert.Single(Singleton<HoldCardModel>.Ins.FightCards, moved);

            // a save with six cards in slots: five join the lineup, the sixth leaves its slot
            List<CardInfo> held = Singleton<HoldCardModel>.Ins.HoldCards;
            // Slots are given in turn as 1-5, then 1 again, so with six held cards two of them
            // share slot 1.
            held.ForEach(a => a.CardPot = held.IndexOf(a) % 5 + 1);
            // The slots are written straight to the save, skipping the model's rules, to test how
            // loading handles a sixth slotted card.
            Trunk.SaveMgr.SaveHandCards(held);
            Play.Restart();
            Assert.Equal(5, Singleton<HoldCardModel>.Ins.FightCards.Count);
            // Every card that stays in the lineup still has a slot number above zero.
            Assert.All(Singleton<HoldCardModel>.Ins.FightCards, a => Assert.True(a.CardPot > 0));
        }

        [Fact]
        public void EnergyIsRefilledBy50ForAnAdThreeTimesADay()
        {
            Play.ToHall();
            // At full energy, the add button only shows a tip and offers no ad.
            Assert.Contains("Content: 体力值已满...", Play.Do("tap UIHallPanel.OnClickAddEnergy", "screen"));
            Singleton<PlayerModel>.Ins.UpdateEnergy(-20);
            // At 20 below full, the ad offer opens and shows three of three refills left for the
            // day.
            string s = Play.Do("wait 3", "tap UIHallPanel.OnClickAddEnergy", "wait 1", "screen");
            Assert.Contains("Content: 观看广告回复体力50:3/3", s);
            s = Play.Do("tap UIAdsTip.OnClickSure", "wait 5", "screen");
            Assert.DoesNotContain("UIAdsTip", s);
            // 50 - 20 + 50 = 80: the ad refill goes past the cap of 50 instead of stopping at it.
            Assert.Contains("Energy: 80/50", s);
            Play.Restart();
            Assert.Contains("Energy: 80/50", Play.Screen());

            // left is the number of refills still shown before each of the day's second and third
            // ads.
            for (int left = 2; left > 0; left--)
            {
                // Sets energy to exactly 20 whatever its current value, so each ad ends at 20 + 50
                // = 70.
                Singleton<PlayerModel>.Ins.UpdateEnergy(20 - Player.EnergyValue);
                s = Play.Do("tap UIHallPanel.OnClickAddEnergy", "wait 1", "screen");
                Assert.Contains("Content: 观看广告回复体力50:" + left + "/3", s);
                Assert.Contains("Energy: 70/50", Play.Do("tap UIAdsTip.OnClickSure", "wait 5", "screen"));
            }
            // the day's three refills are used: the button is off, also after a restart
            Singleton<PlayerModel>.Ins.UpdateEnergy(-60);
            // A tap by object path checks the button's interactable state, and the state survives
            // a restart.
            Assert.Contains("is not interactable", Play.Do("tap Trunk/Canvas/NormalLayer/UIHallPanel/AddEnergyBtn"));
            Play.Restart();
            Assert.Contains("is not interactable", Play.Do("tap Trunk/Canvas/NormalLayer/UIHallPanel/AddEnergyBtn"));
            // A tap by handler name is refused for the same reason, naming the button.
            Assert.Contains("tap: UIHallPanel.OnClickAddEnergy: its button AddEnergyBtn is not interactable", Play.Do("tap UIHallPanel.OnClickAddEnergy"));
        }

        [Fact]
        public void HighSummonFor300MoneyShowsTheCardsAndTheNewOnes()
        {
            Play.ToHall();
            string s = Play.Do("tap UIHallPanel.OnClickTab ShopTab", "tap UIShopGroup.OnClickHighSummon", "screen");
            // With no money, the high summon shows a tip and no result panel opens.
            Assert.Contains("Content: 钞票不足...", s);
            Assert.DoesNotContain("UISummonSuccess", s);

            Singleton<PlayerModel>.Ins.UpdateMoney(500);
            s = Play.Do("wait 3", "tap UIShopGroup.OnClickHighSummon", "wait 3", "screen");
            // The summon costs 300 of the 500 money, leaving 200.
            Assert.Contains("Money: 200", s);
            Assert.Equal(3, Summoned(s).Count);
            Assert.Contains("SureBtn (shown)", s);
            Assert.Contains("OneTimeBtn (shown)", s);
            // The held count is kept so the restart can check it against the collection text.
            int cards = Singleton<HoldCardModel>.Ins.HoldCards.Count;
            Assert.True(cards > 1);
            // the new cards are shown in turn
            Assert.Contains("UIGetNewCard", s);
            // At most three new-card panels can appear, one per card summoned, and each is closed
            // in turn.
            for (int i = 0; i < 3 && s.Contains("UIGetNewCard"); i++)
            {
                s = Play.Do("tap UIGetNewCard.OnCickBack", "wait 1", "screen");
            }
            Assert.DoesNotContain("UIGetNewCard", s);
            // once more from the result screen: 200 money is too little
            s = Play.Do("tap UISummonSuccess.OnClickOneTime", "screen");
            Assert.Contains("Content: 钞票不足...", s);

            Play.Restart();
            s = Play.Do("tap UIHallPanel.OnClickTab SoliderTab", "screen");
            Assert.Contains("Money: 200", s);
            // The collection after the restart matches the held count taken right after the
            // summon.
            Assert.Contains("CardCollectTxt: " + cards + "/24", s);
        }

        [Fact]
        public void EachAdOfferGrantsAndStartsItsOwnCooldownKeptAfterARestart()
        {
            Play.ToHall();
            // Unlocking in the running session, with no restart, tests that the shop offers react
            // without reloading.
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1004, 0); // the hero and the camp unlock in this session
            string s = Play.Do("tap UIHallPanel.OnClickTab ShopTab", "tap UIHallPanel.OnClickTab DefaultTab", "wait 10", "tap UIHallPanel.OnClickTab ShopTab", "screen");
            // Before any claim, LeftDescTxt reads 0/3 and no cooldown text is shown.
            Assert.Contains("LeftDescTxt: 开启<color=#00FF08>0/3</color>", s);
            Assert.DoesNotContain("后可再次领取", s);
            // Each of the six ad offers is claimed once and its reward panel closed; the
            // four-second wait covers the ad.
            foreach (string offer in new[] { "BuyEquip", "BuySuper", "BuyBrick", "BuySkill", "CoinAdd", "MoneyAdd" })
            {
                Play.Do("tap UIShopGroup.OnClick" + offer, "wait 4", "tap UIGetRewardNew.OnClickCancel");
            }
            // Both free summons are claimed as well, so eight separate cooldowns are running.
            Play.Do("tap UIShopGroup.OnClickCommonSummon", "wait 6", "tap UISummonSuccess.OnClickSure", "tap UIShopGroup.OnClickLimitSummon", "wait 6", "tap UISummonSuccess.OnClickSure");
            s = Play.Screen();
            Assert.Contains("LeftDescTxt: 开启<color=#00FF08>1/3</color>", s);
            // Coin and money gifts each show one of their three daily uses spent.
            Assert.Contains("CoinCountTxt: 免费次数:2/3", s);
            Assert.Contains("MoneyCountTxt: 免费次数:2/3", s);
            // Each of the eight timers shows its own countdown; the single-digit minutes field
            // means each is under ten minutes.
            foreach (string watch in new[] { "TimerCounterTxt", "SuperWatchTxt", "BrickWatchTxt", "SkillWatchTxt", "CoinWatchTxt", "MoneyWatchTxt", "commonSummonLeftTxt", "limitSummonLeftTxt" })
            {
                Assert.Matches(watch + ": \\d分\\d+秒后可再次领取", s);
            }
            // A claim during its cooldown is refused with a tip, and so is a summon.
            Assert.Contains("Content: 领取冷却中...", Play.Do("tap UIShopGroup.OnClickBuySuper", "screen"));
            Assert.Contains("Content: 召唤冷却中...", Play.Do("wait 2", "tap UIShopGroup.OnClickCommonSummon", "screen"));

            // After a restart, the cooldown and the used count are read back from the save.
            Play.Restart();
            s = Play.Do("tap UIHallPanel.OnClickTab ShopTab", "screen");
            Assert.Matches("SuperWatchTxt: \\d分\\d+秒后可再次领取", s);
            Assert.Contains("MoneyCountTxt: 免费次数:2/3", s);
            // 200 seconds into the restarted session, the cooldown still holds.
            Assert.Contains("Content: 领取冷却中...", Play.Do("wait 200", "tap UIShopGroup.OnClickBuySuper", "screen"));
            s = Play.Do("wait 160", "screen");
            // After a further 160 seconds, no countdown is left on any offer.
            Assert.DoesNotContain("后可再次领取", s);
        }

        [Fact]
        public void ACooldownRunningWhenTheShopIsRefreshedStillHoldsTheNextClaim()
        {
            Play.ToHall();
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1004, 0);
            Play.Restart();
            // A claim round is written as one string and split on "|" into separate commands.
            string claims = "tap UIShopGroup.OnClickBuyEquip|wait 4|tap UIGetRewardNew.OnClickCancel|tap UIShopGroup.OnClickCommonSummon|wait 6|tap UISummonSuccess.OnClickSure";
            Play.Do(("tap UIHallPanel.OnClickTab ShopTab|" + claims).Split('|'));
            // The shop is refreshed directly while the first round's cooldowns are still running.
            Trunk.PanelMgr.Get<Game.UI.UIHallPanel>().ShopGroup.RefreshShopInfo();
            // The second round, claimed after 300 seconds, is the one whose cooldown the two final
            // taps run into.
            Play.Do(("wait 300|" + claims).Split('|'));
            Assert.Contains("Content: 领取冷却中...", Play.Do("wait 2", "tap UIShopGroup.OnClickBuyEquip", "screen"));
            Assert.Contains("Content: 召唤冷却中...", Play.Do("wait 2", "tap UIShopGroup.OnClickCommonSummon", "screen"));
        }

        [Fact]
        public void AdOffersAreRefusedAfterThreeClaimsADay()
        {
            Play.ToHall();
            Play.Do("tap UIHallPanel.OnClickTab ShopTab");
            for (int i = 0; i < 3; i++)
            {
                // Each round claims a brick gift, a coin gift and a common summon, then waits 300
                // seconds for their cooldowns to end.
                Play.Do("tap UIShopGroup.OnClickBuyBrick", "wait 4", "tap UIGetRewardNew.OnClickCancel", "tap UIShopGroup.OnClickCoinAdd", "wait 4", "tap UIGetRewardNew.OnClickCancel",
                    "tap UIShopGroup.OnClickCommonSummon", "wait 6", "tap UISummonSuccess.OnClickSure", "wait 300");
            }
            string s = Play.Screen();
            // After three rounds, each offer shows its own text for the daily limit.
            Assert.Contains("BrickWatchTxt: 今日已达最大次数", s);
            Assert.Contains("CoinCountTxt: 请明日再来!", s);
            Assert.Contains("commonSummonLeftTxt: 剩余0/3", s);
            Play.Restart();
            // The limit is kept over a restart, and a brick claim is refused with a tip.
            Assert.Contains("Content: 今日领取次数已达上限...", Play.Do("tap UIHallPanel.OnClickTab ShopTab", "tap UIShopGroup.OnClickBuyBrick", "screen"));
            s = Play.Do("wait 3", "tap UIShopGroup.OnClickCommonSummon", "wait 1", "screen");
            // A summon with none left is refused, and no result panel opens.
            Assert.Contains("Content: 次数不足...", s);
            Assert.DoesNotContain("UISummonSuccess", s);
            // The coin button is hidden, so a tap by path finds no active button, and a tap by
            // handler reports it hidden.
            Assert.Contains("tap: no active button", Play.Do("tap Trunk/Canvas/NormalLayer/UIHallPanel/ShopGroup/AddCoinBtn"));
            Assert.Contains("its button AddCoinBtn is hidden", Play.Do("tap UIShopGroup.OnClickCoinAdd"));
        }

        [Fact]
        public void HighSummonQualitiesFollowTheOddsAndEveryTenthHasAQualityThree()
        {
            Play.ToHall();
            // The money covers exactly 100 summons at 300 each, which the final assert checks by
            // expecting 0.
            Singleton<PlayerModel>.Ins.UpdateMoney(300 * 100);
            Play.Do("tap UIHallPanel.OnClickTab ShopTab");
            // Indexed by quality 1 to 4; index 0 stays unused.
            int[] count = new int[5];
            for (int n = 1; n <= 100; n++)
            {
                List<int> qualities = Summoned(Play.Do("tap UIShopGroup.OnClickHighSummon", "wait 2", "screen"));
                Assert.Equal(3, qualities.Count);
                qualities.ForEach(q => count[q]++);
                // Every tenth summon must include at least one card of quality 3.
                if (n % 10 == 0)
                {
                    Assert.Contains(3, qualities);
                }
            }
            // 25/45/22/8 in 100 of 300 cards, within 4 standard deviations (the tenth summons add a few of quality 3)
            Assert.InRange(count[1], 45, 105);
            Assert.InRange(count[2], 100, 170);
            Assert.InRange(count[3], 42, 100);
            Assert.InRange(count[4], 6, 43);
            Assert.Equal(0, Player.MoneyValue);
        }

        [Fact]
        public void SkillGiftGivesThePiecesItShows()
        {
            Play.ToHall();
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1004, 0);
            Play.Restart();
            Play.Do("tap UIHallPanel.OnClickTab ShopTab", "tap UIShopGroup.OnClickBuySkill", "wait 4");
            // The reward panel's item group holds one child per piece shown.
            UnityEngine.Transform shown = Trunk.PanelMgr.Get<Game.UI.UIGetRewardNew>().ItemGroup;
            int[] pieces = new int[4];
            for (int i = 0; i < shown.childCount; i++)
            {
                string icon = shown.GetChild(i).GetChild(1).GetComponent<UnityEngine.UI.Image>().sprite.name;
                // The character at index 9 of the icon's sprite name is read as a digit and used
                // as the camp skill ID being counted.
                pieces[icon[9] - '0']++;
            }
            // The gift shows three pieces in all.
            Assert.Equal(3, pieces.Sum());
            Play.Restart();
            // After a restart, each camp skill's saved piece count equals the number of its icons
            // shown; this assumes IDs 0 to 3.
            foreach (CampSkillInfo info in Singleton<CampSkillModel>.Ins.campSkillInfos)
            {
                Assert.Equal(pieces[info.ID], info.PieceCount);
            }
        }

        [Fact]
        public void SettingsShowThePrivacyTextAndLogoutStartsANewPlayer()
        {
            Play.ToHall();
            // The money is set to 500 so that the cancel path can show the save was kept.
            Singleton<PlayerModel>.Ins.UpdateMoney(500);
            string s = Play.Do("tap UIChapterGroup.OnClickSetting", "tap UIHallSetting.OnClickPrivacy", "wait 1", "screen");
            Assert.Contains("UIPrivacy", s);
            s = Play.Do("tap UIPrivacy.OnClickCancel", "tap UIHallSetting.OnLogout", "wait 1", "screen");
            Assert.DoesNotContain("UIPrivacy", s);
            // The logout confirmation opens in UIAds; cancelling it closes the dialog and keeps
            // the money.
            Assert.Contains("Content: 是否注销账号?数据将被清除!", s);
            s = Play.Do("tap UIAds.OnClickCancel", "wait 1", "screen");
            Assert.DoesNotContain("UIAds", s);
            Assert.Contains("Money: 500", s);

            // confirmed: the save is wiped and "Trunk" starts again at the real-name check
            s = Play.Do("tap UIHallSetting.OnLogout", "tap UIAds.OnClickSure", "wait 5", "screen");
            Assert.Contains("UIRealName", s);
            Assert.DoesNotContain("UIHallPanel", s);
            // Tapping an input path with text fills that field; the real-name dialog is then
            // confirmed twice.
            s = Play.Do("tap Trunk/Canvas/NormalLayer/UIRealName/Name 张三", "tap Trunk/Canvas/NormalLayer/UIRealName/Id 11010519491231002X",
                "tap UIRealName.OnClickSure", "wait 1", "tap UIRealName.OnClickSure", "wait 2", "screen");
            // The new player starts with 0 money, and the restart shows the wiped save stays
            // wiped.
            Assert.Contains("Money: 0", s);
            Play.Restart();
            Assert.Contains("Money: 0", Play.Screen());
        }

        [Fact]
        public void TheGuideLeadsThroughItsStepsByTapsAndKeepsItsPlace()
        {
            // Path prefix for tapping objects inside the guide panel directly by their hierarchy.
            const string Guide = "tap Trunk/Canvas/FloatLayer/UIGuidePanel/";
            Play.ToHall();
            // -1: the first fight
            string s = Play.Do("tap UIChapterGroup.OnClickEnterChapter", "wait 5", "screen");
            Assert.Contains("Step1ContentTxt: 快看快看!!前面有个女孩儿好像被围了!!", s);
            s = Play.Do("tap UIGuidePanel.OnClickBack", "wait 5", "screen");
            Assert.Contains("Step1ContentTxt: WC?哪呢????好久没遇到妹纸了!!!", s);
            // The rest of the opening dialog is stepped through, with waits sized to each line's
            // display.
            Play.Do("tap UIGuidePanel.OnClickBack", "wait 5", "tap UIGuidePanel.OnClickBack", "wait 11", "tap UIGuidePanel.OnClickBack", "wait 8");
            // summon as shown; the game stops until the star counter is shown, then a summon goes on
            s = Play.Do("tap CardItem_Fight.OnClickSummon", "wait 8", "screen");
            Assert.Contains("GuideStep4 (shown)", s);
            // A time scale of 0 shows the game is frozen while step 4 is shown.
            Assert.Equal(0f, UnityEngine.Time.timeScale);
            Assert.Equal(-1, Trunk.SaveMgr.GetGuideStep()); // the fight's inner steps are not saved: a quit here replays it
            Play.Do("tap UIGuidePanel.OnClickBack", "wait 1");
            // Summoning goes on, up to 60 times, until the win panel appears.
            for (int i = 0; i < 60 && !s.Contains("UIGameWin"); i++)
            {
                s = Play.Do("tap CardItem_Fight.OnClickSummon", "wait 2", "screen");
            }
            Play.Do("wait 1", "tap UIGameWin.OnClickSure", "wait 1", "tap UIGetRewardNew.OnClickCancel", "wait 5");
            // step 6 is still shown in the hall after a level left by the pause menu
            s = Play.Do("tap UIChapterGroup.OnClickEnterChapter", "wait 3", "tap UIFightPanel.OnClickPause", "tap UIFightSetting.OnClickBackHome", "wait 3", "screen");
            Assert.Contains("GuideStep6 (shown)", s);
            Play.Restart();

            // 6: the story, the name and 500 money for the guided high summon
            s = Play.Do("wait 5", "screen");
            Assert.Contains("Step6ContentTxt: 谢谢你们救了我，我是小紫，出来寻找物资时，不小心把脚扭伤了...幸好遇到你们!", s);
            // Tapping GuideStep6/Child7/Child2/Child0 sets the name shown in Child1, which is read
            // right after.
            s = Play.Do("tap UIGuidePanel.OnClickBack", "wait 10", "tap UIGuidePanel.OnClickBack", "wait 3", Guide + "GuideStep6/Child7/Child2/Child0", "screen");
            // The 8 skips the "Child1: " label, and the split keeps only the rest of that line.
            string name = s.Substring(s.IndexOf("Child1: ") + 8).Split('\n')[0];
            // Child3 confirms the name; the guide then shows its story lines and grants the
            // reward.
            s = Play.Do(Guide + "GuideStep6/Child7/Child3", "wait 12", "tap UIGuidePanel.OnClickBack", "wait 12", "tap UIGuidePanel.OnClickBack", "wait 1", "screen");
            Assert.Contains("Name: " + name, s);
            Assert.Contains("Money: 500", s);
            s = Play.Do("tap UIGetRewardNew.OnClickCancel", "tap UIHallPanel.OnClickTab ShopTab", "tap UIShopGroup.OnClickHighSummon", "wait 3", "screen");
            Assert.Contains("Money: 200", s);
            // The guided high summon gives three quality-1 cards, one of them the witch card.
            Assert.Equal(new List<int> { 1, 1, 1 }, Summoned(s));
            Assert.Contains("Child2: 女巫", s);
            Play.Restart();

            // 8: card 2 into the lineup, card 3 a level up
            s = Play.Screen();
            // After the restart, the chosen name is kept and the guide resumes at step 8.
            Assert.Contains("Name: " + name, s);
            Assert.Contains("GuideStep8 (shown)", s);
            // Card 2 goes into the lineup, and then the guide's GuideStep8/Child4/Child3 button
            // leads on to the level-up.
            Play.Do("tap UIHallPanel.OnClickTab SoliderTab", "wait 1", Card(2), "wait 1", "tap UISoliderCardInfo.OnClickFight", "wait 1", Guide + "GuideStep8/Child4/Child3", "wait 1");
            s = Play.Do("tap UISoliderCardInfo.OnClickLvUp", "wait 1", "screen");
            Assert.Contains("NameTxt: 步兵", s);
            // 550 is the lineup's fight after both of step 8's actions.
            Assert.Contains("Fight: 550", s);
            s = Play.Do("tap UISoliderCardInfo.OnClickCancel", "wait 1", "tap UIHallPanel.OnClickTab DefaultTab", "wait 1", "screen");
            // Going back to the default tab brings up step 9.
            Assert.Contains("GuideStep9 (shown)", s);
            Play.Restart();

            // 10: the camp skill in the fight of 1-2
            s = Play.Do("tap UISevenDayReward.OnClickCancel", "screen");
            Assert.DoesNotContain("UIGuidePanel", s);
            // The 45-second wait lets level 1-2 run until the camp skill is ready and step 10 is
            // shown.
            s = Play.Do("tap UIChapterGroup.OnClickEnterChapter", "wait 45", "screen");
            Assert.Contains("关卡 1-2", s);
            Assert.Contains("Step10ContentTxt: 技能准备好了，点击使用吧！", s);
            // Using the skill closes the guide.
            Assert.DoesNotContain("UIGuidePanel", Play.Do("tap UIFightPanel.OnClickSkill", "wait 1", "screen"));
            Play.Restart();
            // After the last step, the save holds 999 as the guide step.
            Assert.Equal(999, Trunk.SaveMgr.GetGuideStep());
        }
    }
}
