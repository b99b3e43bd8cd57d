// The hall's hero, camp, task, sign-in, idle-reward and monster screens (J14-J19) and the once-a-day reset.
using Game;
using Game.Util;
using Xunit;

namespace Tests
{
    public class HallDailyTests
    {
        /// <summary>
        /// Tap command for a hero equipment slot, completed with the slot index: the tests use "0"
        /// for the weapon slot and "1" for the head slot.
        /// </summary>
        const string Hero = "tap Trunk/Canvas/NormalLayer/UIHallPanel/HeroGroup/EquipCont/Child";
        /// <summary>
        /// Tap command for an entry in the camp skill list, completed with the entry index, as "2"
        /// for skill 2.
        /// </summary>
        const string SkillItem = "tap Trunk/Canvas/NormalLayer/UICampSkill/SkillListCont/SkillItem";
        /// <summary>
        /// Tap command for the monster screen's entry that the fight in the last test adds to the
        /// list.
        /// </summary>
        const string Monster = "tap Trunk/Canvas/NormalLayer/UIHandMonster/MonsterCont/Monster6001/Child2";

        // A new player in the hall whose progress reached that chapter and level (as fights would leave it).
        static void HallAt(int chapter, int node)
        {
            // The progress is written after the hall is reached, and the restart then brings the
            // hall up again with that chapter and level in place.
            Play.ToHall();
            Singleton<PlayerModel>.Ins.UpdateChapterNode(chapter, node);
            Play.Restart();
        }

        // The guide done and today's sign-in taken, so that no popup opens at the hall entry.
        static void GuideDone(bool signed)
        {
            // Setting signed to false leaves today's sign-in open, so the sign-in popup shows on
            // the next hall entry, as the sign-in test relies on.
            Trunk.SaveMgr.SetGuideStep(999);
            Trunk.SaveMgr.SaveSevenDaySign(signed);
        }

        // As if that many seconds went by: the saved day and idle-reward stamps move back.
        static void PassTime(long seconds)
        {
            // The clock is not moved. Each saved past stamp is moved earlier instead, so any
            // elapsed time counted as now minus a stamp grows by the given seconds.
            SaveManager save = Trunk.SaveMgr;
            save.SaveNewDayTick(save.GetDayTick() - seconds);
            save.SetTimeStamp("TimeReward", save.GetTimeStamp("TimeReward") - seconds);
            MathUtil.TimeRewardInfo rewards = save.GetTimeRewards();
            // The idle-reward record can be absent, so it is shifted only when one exists.
            if (rewards != null)
            {
                rewards.RewardTime -= seconds;
                save.SaveTimeRewards(rewards);
            }
        }

        [Fact]
        public void HeroEquipmentIsWornTakenOffAndUpgradedBySlot()
        {
            HallAt(1004, 0);
            // One spare copy of the worn weapon for the upgrade below, and item 9101 at quality 2,
            // the cap worn later in this test.
            Singleton<HeroModel>.Ins.EquipGet(9002, 1);
            Singleton<HeroModel>.Ins.EquipGet(9101, 2);
            string s = Play.Do("tap UIHallPanel.OnClickTab HeroTab", "screen");
            // The hero's attack before any upgrade. The upgrade below raises it to 447, which is
            // 82 more.
            Assert.Contains("AttackTxt: 365", s);

            // the worn weapon: upgrade quality 1 -> 2 for one copy and 500 coins
            s = Play.Do(Hero + "0", "wait 1", "tap UIEquipDetail.OnClickLvUp", "wait 1", "screen");
            Assert.Contains("Name: 治疗法杖", s);
            Assert.Contains("AttackTxt: 447", s);
            Assert.Contains("AttackTxt: 118", s);
            // The upgrade cost 500 of the 1000 starting coins. The next step's cost, 1000, is
            // shown as the new requirement.
            Assert.Contains("Coin: 500", s);
            Assert.Contains("NeedCoinCount: 1000", s);

            // the head slot's list: wear the new cap instead of the helmet
            s = Play.Do("tap UIEquipDetail.OnClickCancel", "wait 1", "tap UIHeroGroup.OnClickBoxTab head", "tap UIEquipItem.OnClickEquip", "wait 1", "screen");
            Assert.Contains("Name: 布帽", s);
            s = Play.Do("tap UIEquipDetail.OnClickEquip", "wait 1", "screen");
            // Blood with the cap worn. Taking it off drops blood to 2017.
            Assert.Contains("BloodTxt: 2310", s);
            Assert.Contains("Name: 布帽", Play.Do(Hero + "1", "wait 1", "screen"));

            // take the cap off: the slot is empty and a tap on it lists the head slot
            s = Play.Do("tap UIEquipDetail.OnClickUnEquip", "wait 1", "screen");
            Assert.Contains("BloodTxt: 2017", s);
            // The restart shows that the unequip and the upgrade were saved. Attack stays at 447,
            // and a tap on the empty head slot opens no detail panel.
            Play.Restart();
            s = Play.Do("tap UIHallPanel.OnClickTab HeroTab", Hero + "1", "wait 1", "screen");
            Assert.Contains("BloodTxt: 2017", s);
            Assert.Contains("AttackTxt: 447", s);
            Assert.DoesNotContain("UIEquipDetail", s);

            // the twin claws worn and taken off: no weapon model stays on the hero
            Singleton<HeroModel>.Ins.EquipGet(9011, 1);
            Play.Do("tap UIHeroGroup.OnClickBoxTab wuqi", "tap UIEquipItem.OnClickEquip", "wait 1", "tap UIEquipDetail.OnClickEquip", "wait 1");
            // The hall's hero tab is cast to its group type so the weapon model objects can be
            // checked directly.
            Game.UI.UIHeroGroup hero = (Game.UI.UIHeroGroup)Trunk.PanelMgr.Get<Game.UI.UIHallPanel>().HeroTab.HallTab;
            Assert.Equal(9011, Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip.ID);
            // This weapon shows on two model objects, left and right. The single weapon object is
            // checked only after the unequip.
            Assert.True(hero.Wuqi_left.gameObject.activeSelf && hero.Wuqi_Right.gameObject.activeSelf);
            Play.Do(Hero + "0", "wait 1", "tap UIEquipDetail.OnClickUnEquip", "wait 1");
            // After the unequip, none of the three weapon model objects may stay active.
            Assert.False(hero.Wuqi_left.gameObject.activeSelf || hero.Wuqi_Right.gameObject.activeSelf || hero.Wuqi.gameObject.activeSelf);
        }

        [Fact]
        public void EquipmentUpgradeNeedsIdenticalSpareCopiesAndCoins()
        {
            HallAt(1004, 0);
            // the helmet (same model number as the weapon) taken off is no copy of the weapon
            Play.Do("tap UIHallPanel.OnClickTab HeroTab", Hero + "1", "wait 1", "tap UIEquipDetail.OnClickUnEquip", "wait 1");
            string s = Play.Do(Hero + "0", "wait 1", "tap UIEquipDetail.OnClickLvUp", "screen");
            Assert.Contains("装备不足...", s);
            Assert.Contains("Coin: 1K", s);
            // Four items in all after the helmet went back to the bag.
            Assert.Equal(4, Singleton<HeroModel>.Ins.HeroEquip.AllEquips.Count);

            Singleton<HeroModel>.Ins.EquipGet(9002, 1);
            // 1000 - 600 leaves 400 coins, short of the 500 that the quality 1 upgrade costs. The
            // spare copy is now present, so only the coin check can fail.
            Singleton<PlayerModel>.Ins.UpdateCoin(-600);
            s = Play.Do("wait 3", "tap UIEquipDetail.OnClickLvUp", "screen");
            Assert.Contains("金币不足...", s);
            Assert.Equal(1, Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip.Quality);

            // quality 3 -> 4 takes three copies of quality 3 and 2000 coins; 4 is the top
            EquipItemInfo weapon = Singleton<HeroModel>.Ins.HeroEquip.WuqiEquip;
            // The quality is set on the model directly, skipping the two earlier upgrade steps.
            weapon.Quality = 3;
            Singleton<HeroModel>.Ins.EquipGet(9002, 3);
            Singleton<HeroModel>.Ins.EquipGet(9002, 3);
            Singleton<HeroModel>.Ins.EquipGet(9002, 3);
            // The 400 coins left plus 1600 make exactly the 2000 this step costs, so the balance
            // shown afterwards is 0.
            Singleton<PlayerModel>.Ins.UpdateCoin(1600);
            // The detail panel is closed and opened again, so it shows the weapon with the quality
            // that was set directly.
            s = Play.Do("wait 3", "tap UIEquipDetail.OnClickCancel", "wait 1", Hero + "0", "wait 1", "tap UIEquipDetail.OnClickLvUp", "wait 1", "screen");
            Assert.Contains("Coin: 0", s);
            Assert.Equal(4, weapon.Quality);
            Assert.Contains("已到最高品质...", Play.Do("tap UIEquipDetail.OnClickLvUp", "screen"));
            // 4 items + 1 quality 1 copy + 3 quality 3 copies = 8. The upgrade uses up the three
            // quality 3 copies, which leaves 5. The quality 1 copy stays because its quality
            // differs.
            Assert.Equal(5, Singleton<HeroModel>.Ins.HeroEquip.AllEquips.Count);
        }

        [Fact]
        public void CampLevelsUpAndItsSkillsLevelUpAndOneIsChosen()
        {
            HallAt(1002, 5);
            // Progress 1002/5 is used here. The first level-up attempt fails on bricks, because
            // the new player has none.
            string s = Play.Do("tap UIHallPanel.OnClickTab CampTab", "tap UICampGroup.OnClickLevelUp", "screen");
            Assert.Contains("LevelTxt: 等级:1", s);
            Assert.Contains("需要更多砖头...", s);

            Singleton<PlayerModel>.Ins.UpdateBrick(300);
            // 300 bricks cover the 100 this level-up takes, which leaves 200. The 200/200 shown
            // below is the stock against the next level's brick need.
            s = Play.Do("wait 3", "tap UICampGroup.OnClickLevelUp", "wait 1", "screen");
            Assert.Contains("LvNext: LV.2", s);
            Assert.Contains("BloodNext: 1100", s);
            Assert.Contains("LevelTxt: 等级:2", s);
            Assert.Contains("Coin: 500", s);
            Assert.Contains("BrickTxt: <color=#000000>200</color>/200", s);
            // Bricks now meet the next level's need, so the coins left are what block this second
            // level-up.
            Assert.Contains("需要更多金币...", Play.Do("tap UICampLevelUp.OnClickClose", "tap UICampGroup.OnClickLevelUp", "screen"));

            // skill 2 (奥术炸弹): 500 coins and 5 pieces from level 1
            s = Play.Do("wait 3", "tap UICampGroup.OnClickSkill", "wait 1", SkillItem + "2", "tap UICampSkill.OnClickLvUp", "screen");
            Assert.Contains("SkillName: 奥术炸弹", s);
            Assert.Contains("碎片不足...", s);
            CampSkillInfo skill = Singleton<CampSkillModel>.Ins.campSkillInfos.Find(a => a.ID == 2);
            // Seven pieces against the five the upgrade takes. The two left over are checked after
            // the restart.
            skill.PieceCount = 7;
            s = Play.Do("wait 3", "tap UICampSkill.OnClickLvUp", "wait 1", "screen");
            Assert.Contains("CDNext: 43", s);
            Assert.Contains("SkillCD: 冷却:43秒", s);
            Assert.Contains("Coin: 0", s);
            // The last 500 coins went on the skill. The next skill level shows a 1K coin need,
            // drawn in red because the balance is 0.
            Assert.Contains("CoinTxt: <color=#FF0000>0</color>/1K", s);
            Assert.Contains("金币不足...", Play.Do("tap UICampSkillLvUp.OnClickClose", "tap UICampSkill.OnClickLvUp", "screen"));
            // The upgraded skill is chosen, and after the restart it is expected to be the one
            // marked used.
            Play.Do("tap UICampSkill.OnClickUsed", "wait 1");

            // The restart checks that camp level, skill level, the used mark and the leftover
            // pieces were all saved.
            Play.Restart();
            s = Play.Do("tap UIHallPanel.OnClickTab CampTab", "tap UICampGroup.OnClickSkill", "wait 1", "screen");
            Assert.Contains("LevelTxt: 等级:2", s);
            Assert.Contains("SkillLv: LV.2", s);
            skill = Singleton<CampSkillModel>.Ins.campSkillInfos.Find(a => a.used);
            Assert.Equal(2, skill.ID);
            Assert.Equal(2, skill.PieceCount);
        }

        [Fact]
        public void TaskIsClaimedOnceDoneAndTheNextOneFollows()
        {
            Play.ToHall();
            string s = Play.Do("tap UIChapterGroup.OnClickTaskInfo", "wait 1", "screen");
            Assert.Contains("TaskTxt: 1. 通关第1章第1关   0/1", s);
            Assert.Contains("DoingTxt: 进行中...", s);
            Assert.False(Trunk.PanelMgr.Get<Game.UI.UITaskInfo>().GetBtn.activeSelf);
            // Play.Do reports a tap on a hidden button instead of running it, so no reward is
            // paid.
            Assert.Contains("its button GetBtn is hidden", Play.Do("tap UITaskInfo.OnClickGet")); // the unfinished task pays nothing

            Singleton<PlayerModel>.Ins.UpdateChapterNode(1001, 1);
            // The task panel is closed and reopened so its text picks up the new progress.
            s = Play.Do("tap UITaskInfo.OnClickCancel", "wait 1", "tap UIChapterGroup.OnClickTaskInfo", "wait 1", "screen");
            Assert.Contains("TaskTxt: 1. 通关第1章第1关   1/1", s);
            Assert.True(Trunk.PanelMgr.Get<Game.UI.UITaskInfo>().GetBtn.activeSelf);
            s = Play.Do("tap UITaskInfo.OnClickGet", "wait 1", "screen");
            // The task pays 300 coins: 1000 + 300 shows as 1.3K.
            Assert.Contains("CountTxt: 300", s);
            Assert.Contains("Coin: 1.3K", s);
            Assert.Contains("TaskTxt: 2. 累计招募1次   0/1", s);
            Assert.Equal(1001, Trunk.ConfigMgr.TaskItem.TaskItemDic[1001].ID); // the claimed task's row keeps its id
            Play.Restart();
            Assert.Contains("TaskTxt: 2. 累计招募1次   0/1", Play.Screen());
        }

        [Fact]
        public void TaskConditionsFollowProgressAndTheLastTaskEndsTheLine()
        {
            Play.ToHall();
            // The restart loads the task saved here, so the chain starts at task 3 without the
            // earlier tasks being claimed.
            Trunk.SaveMgr.SaveTaskInfo(new TaskInfo { TaskId = 1003 });
            Play.Restart();
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1001, 2);
            // Reaching level index 2 of chapter 1001 does not yet count for this task. It is met
            // once progress moves on to 1002/0, and the hall text updates without a restart.
            Assert.Contains("TaskTxt: 3. 通关第1章第3关   0/1", Play.Screen());
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1002, 0);
            Assert.Contains("TaskTxt: 3. 通关第1章第3关   1/1", Play.Screen());

            // camp level 2, reached through the camp's level-up
            Singleton<PlayerModel>.Ins.UpdateChapterNode(1002, 5);
            // 100 bricks is the level-up cost seen in the camp test. The 1000 starting coins pay
            // the rest.
            Singleton<PlayerModel>.Ins.UpdateBrick(100);
            Trunk.SaveMgr.SaveTaskInfo(new TaskInfo { TaskId = 1009 });
            Play.Restart();
            Assert.Contains("TaskTxt: 9. 营地等级达到2级   0/1", Play.Screen());
            string s = Play.Do("tap UIHallPanel.OnClickTab CampTab", "tap UICampGroup.OnClickLevelUp", "wait 1",
                "tap UICampLevelUp.OnClickClose", "tap UIHallPanel.OnClickTab DefaultTab", "screen");
            Assert.Contains("TaskTxt: 9. 营地等级达到2级   1/1", s);

            // Task state 1 makes the last task claimable at once.
            Trunk.SaveMgr.SaveTaskInfo(new TaskInfo { TaskId = 1014, TaskState = 1 });
            Play.Restart();
            s = Play.Do("tap UIChapterGroup.OnClickTaskInfo", "wait 1", "tap UITaskInfo.OnClickGet", "wait 1", "screen");
            // Claiming the last task pays 2500 coins (1000 → 3.5K) and leaves the end-of-line
            // text, which the restart keeps.
            Assert.Contains("Coin: 3.5K", s);
            Assert.Contains("TaskTxt: 敬请期待后续任务!", s);
            Play.Restart();
            Assert.Contains("TaskTxt: 敬请期待后续任务!", Play.Screen());
        }

        [Fact]
        public void SevenDaySignInIsClaimedOnceADayOrDoubledByAd()
        {
            Play.ToHall();
            GuideDone(false);
            Play.Restart();
            string s = Play.Do("tap UISevenDayReward.OnClickGet", "wait 1", "screen");
            Assert.Contains("Child1: <color=#A46E53>已领取</color>", s);
            // The first day's sign-in pays 1000 coins (1000 → 2K).
            Assert.Contains("Coin: 2K", s);
            s = Play.Do("tap UIGetRewardNew.OnClickCancel", "tap UISevenDayReward.OnClickGet", "tap UISevenDayReward.OnClickDouble", "wait 5", "screen");
            // A second claim and an ad double on the same day leave the coins at 2K.
            Assert.Contains("Coin: 2K", s);

            // the same day: no popup, today's slot stays taken
            Play.Restart();
            Assert.DoesNotContain("UISevenDayReward", Play.Screen());
            s = Play.Do("tap UIChapterGroup.OnClickSeven", "wait 1", "tap UISevenDayReward.OnClickGet", "screen");
            Assert.Contains("Child1: <color=#2B2612>第二天</color>", s);
            Assert.Contains("Coin: 2K", s);

            // the next day: day two (200 bricks), doubled by an ad
            PassTime(86400);
            Play.Restart();
            s = Play.Do("tap UISevenDayReward.OnClickDouble", "wait 5", "screen");
            // Day two's 200 bricks are doubled to 400, and only this one claim is paid.
            Assert.Contains("CountTxt: 400", s);
            Assert.DoesNotContain("第二天", s);
            Assert.Equal(400, Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue);
            Assert.Equal(2, Singleton<PlayerModel>.Ins.PlayerInfo.SignDay);
        }

        [Fact]
        public void DailyCountsResetOnTheFirstHallEntryOfANewDayOnly()
        {
            Play.ToHall();
            PlayerInfo info = Singleton<PlayerModel>.Ins.PlayerInfo;
            int day = info.TotalDay;
            info.EnergyBuyCount = 3;
            info.RiskChallengeCount = 2;
            // The counts and the sign-in mark are saved directly, so the restart below reads them
            // back unchanged on the same day.
            Trunk.SaveMgr.SavePlayerInfo(info);
            Trunk.SaveMgr.SaveSevenDaySign(true);
            Play.Restart();
            info = Singleton<PlayerModel>.Ins.PlayerInfo;
            Assert.Equal(3, info.EnergyBuyCount);
            Assert.Equal(day, info.TotalDay);
            Assert.True(Trunk.SaveMgr.GetSevenDaySign());

            // A day passes, and the first entry after it clears the daily counts and the sign-in
            // mark and adds one day.
            PassTime(86400);
            Play.Restart();
            info = Singleton<PlayerModel>.Ins.PlayerInfo;
            Assert.Equal(0, info.EnergyBuyCount);
            Assert.Equal(0, info.RiskChallengeCount);
            Assert.Equal(day + 1, info.TotalDay);
            Assert.False(Trunk.SaveMgr.GetSevenDaySign());
            // A second entry on that same new day must not add another day.
            Play.Restart();
            Assert.Equal(day + 1, Singleton<PlayerModel>.Ins.PlayerInfo.TotalDay);
        }

        [Fact]
        public void IdleRewardsWaitAfterOneThreeAndOpenAtTheFirstHallEntry()
        {
            Play.ToHall();
            // A new player has not reached the unlock point, so the idle-reward screen shows only
            // its lock text.
            Assert.Contains("通关1-3解锁", Play.Do("tap UIChapterGroup.OnClickHandGame", "screen"));

            Singleton<PlayerModel>.Ins.UpdateChapterNode(1002, 0);
            GuideDone(true);
            // The stamp is set to now before the shift, so the counted idle time is exactly what
            // PassTime adds.
            Trunk.SaveMgr.SetTimeStamp("TimeReward", TimerUtil.GetNowSeconds());
            PassTime(3630);
            Play.Restart();
            string s = Play.Screen();
            // 3630 s counts as 60 whole minutes: 60 × 40 coins = 2400 and 60 × 10 bricks = 600.
            // The seconds of the time text are left open because the clock keeps running.
            Assert.Contains("DescTxt: 01:00:", s);
            Assert.Contains("DescTxt1: 挂机收益：金币40/分钟，砖块10/分钟", s);
            Assert.Contains("CountTxt: 2400", s);
            Assert.Contains("CountTxt: 600", s);
            s = Play.Do("tap UIHandUpGame.OnClickGet", "wait 1", "screen");
            // 1000 + 2400 = 3400 coins, shown as 3.4K. The 600 bricks are added to a stock of 0.
            Assert.Contains("Coin: 3.4K", s);
            Assert.Equal(600, Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue);

            Play.Restart();
            s = Play.Screen();
            // The rewards were just collected, so the popup does not open on this entry, and the
            // opened screen shows no counts and no claim button.
            Assert.DoesNotContain("UIHandUpGame", s);
            s = Play.Do("tap UIChapterGroup.OnClickHandGame", "wait 1", "screen");
            Assert.Contains("DescTxt: 00:0", s);
            Assert.DoesNotContain("CountTxt", s);
            Assert.False(Trunk.PanelMgr.Get<Game.UI.UIHandUpGame>().GetBtn.activeSelf);
        }

        [Fact]
        public void IdleRewardsAccrueByTheMinuteUpToTwoHoursAndDoubleByAd()
        {
            HallAt(1002, 0);
            Trunk.SaveMgr.SetTimeStamp("TimeReward", TimerUtil.GetNowSeconds());
            PassTime(630);
            string s = Play.Do("tap UIChapterGroup.OnClickHandGame", "wait 1", "screen");
            // 630 s counts as 10 whole minutes, which gives 400 coins and 100 bricks.
            Assert.Contains("CountTxt: 400", s);
            Assert.Contains("CountTxt: 100", s);

            // The total idle time is now over five hours, but it is capped at two hours: 120
            // minutes × 40 = 4800 coins and 120 × 10 = 1200 bricks.
            PassTime(5 * 3600);
            s = Play.Do("tap UIHandUpGame.OnClickCancel", "wait 1", "tap UIChapterGroup.OnClickHandGame", "wait 1", "screen");
            Assert.Contains("DescTxt: 02:00:00", s);
            Assert.Contains("CountTxt: 4800", s);
            Assert.Contains("CountTxt: 1200", s);
            s = Play.Do("tap UIHandUpGame.OnClickDouble", "wait 5", "screen");
            Assert.Contains("CountTxt: 9600", s);
            // The ad doubles both amounts: 1000 + 9600 coins shows as 10.6K, and the bricks come
            // to 2 × 1200 = 2400.
            Assert.Contains("Coin: 10.6K", s);
            Assert.Equal(2400, Singleton<PlayerModel>.Ins.PlayerInfo.BrickValue);
        }

        [Fact]
        public void MonstersMetInFightsAreListedAndPayOnce()
        {
            Play.ToHall();
            GuideDone(true);
            // Entering the first chapter and waiting lets the fight meet its first monster. The
            // restart brings the player back to the hall.
            Play.Do("tap UIChapterGroup.OnClickEnterChapter", "wait 3");
            Play.Restart();
            string s = Play.Do("tap UIChapterGroup.OnClickHandMonster", "wait 1", "screen");
            Assert.Contains("Child0: 小鬼", s);
            Assert.Contains("Child1: 20", s);
            s = Play.Do(Monster, "wait 1", "screen");
            Assert.Contains("Money: 20", s);
            Assert.Contains("Child1: 已领取", s);

            Play.Restart();
            s = Play.Do("tap UIChapterGroup.OnClickHandMonster", "wait 1", Monster, "screen");
            // The monster's reward is taken once, so after the restart its entry is not
            // interactable and the 20 stays as it was.
            Assert.Contains("is not interactable", s);
            Assert.Contains("Child1: 已领取", s);
            Assert.Contains("Money: 20", s);
        }
    }
}
