/*
 * Runs the in-game tutorial as one overlay panel that walks the player through numbered guide
 * steps grouped into four groups. OnOpen reads the saved guide step to choose a group, and
 * OnClickBack, wired to the full-screen BackBtn, advances whichever group is active using
 * currentGuideStep and the per-group sub-counters. Dialogue lines appear through WriterEffect, and
 * most sub-steps keep BackBtn non-interactable until the typing callback re-enables it, so a click
 * cannot skip ahead mid-line. Several steps hand a child transform to UIFightPanel, UIHallPanel or
 * UISoliderCardInfo so those panels can place their own highlights, and public Play/Stop methods
 * let that outside code drive steps 4, 5, 7, 8 and 9.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using Game.Mgr;


namespace Game.UI
{
    public class UIGuidePanel : UIPanelBase
    {
        /// <summary>
        /// Group chosen in OnOpen from the saved guide step (1 for -1, 2 for 6, 3 for 8, 4 for 10);
        /// OnClickBack branches on it.
        /// </summary>
        private int guideGroup;
        /// <summary>
        /// Sub-counter for the dialogue inside guide step 6: values 1 to 5 pick a dialogue or
        /// naming screen, anything higher grants the reward. Each sub-step's callback increments it
        /// so the next click plays the following one.
        /// </summary>
        private int guideStep6 = 1;
        /// <summary>
        /// Sub-counter for the step-1 dialogue sequence; PlayGuideStep1 branches on it and advances
        /// it, with values 1 to 6 used.
        /// </summary>
        public int guide1Step = 1;
        /// <summary>
        /// Id returned by TimerMgr.DoOnce for the automatic advance into sub-step 6, kept so a
        /// click that reaches sub-step 6 first can cancel it; -1 until that timer is scheduled.
        /// </summary>
        private int guide1Step_6Timer = -1;
        /// <summary>
        /// Sub-counter for PlayGuideStep7; only the first call moves it from 1 to 2, after which
        /// every call repeats sub-step 2.
        /// </summary>
        private int guide7step = 1;
        /// <summary>
        /// Public so other code can move guide step 8 forward; within this class only sub-steps 1,
        /// 2 and 4 increment it, so sub-steps 3, 5 and 6 advance only when something else changes
        /// it.
        /// </summary>
        [HideInInspector]
        public int guide8step = 1;
        [HideInInspector]
        public int guide9step = 1;

        public Button BackBtn;
        public GameObject GuideStep1;
        public Text Step1ContentTxt;

        public GameObject GuideStep2;
        public Text Step2ContentTxt;

        public GameObject GuideStep3;
        public Text Step3ContentTxt;

        public GameObject GuideStep4;
        public Text Step4ContentTxt;


        public GameObject GuideStep5;
        public Text Step5ContentTxt;


        public GameObject GuideStep6;
        public Text Step6ContentTxt;

        public GameObject GuideStep7;
        public Text Step7ContentTxt;

        public GameObject GuideStep8;
        public Text Step8ContentTxt;

        public GameObject GuideStep9;
        public Text Step9ContentTxt;

        public GameObject GuideStep10;
        public Text Step10ContentTxt;

        /// <summary>
        /// Text the running typewriter is revealing; shared by WriterEffect and every pending
        /// Typewriter call.
        /// </summary>
        private string fullText = "";
        /// <summary>
        /// Guide step shown at the moment; the Play methods set it and OnClickBack uses it to
        /// decide what a click plays next.
        /// </summary>
        private int currentGuideStep;
        /// <summary>
        /// Maps the saved guide step to a group. A saved value of 10 only records group 4 without
        /// playing anything, and any other value leaves guideGroup at 0, so clicks do nothing.
        /// </summary>
        protected override void OnOpen()
        {
            base.OnOpen();
            if (Trunk.SaveMgr.GetGuideStep() == -1)
            {
                guideGroup = 1;
                PlayGuideGroup1(1);
            }
            else if (Trunk.SaveMgr.GetGuideStep() == 6)
            {
                guideGroup = 2;
                PlayGuideGroup2(6);
            }
            else if (Trunk.SaveMgr.GetGuideStep() == 8)
            {
                guideGroup = 3;
                PlayGuideGroup3(8);
            }
            else if (Trunk.SaveMgr.GetGuideStep() == 10)
            {
                guideGroup = 4;
            }
        }
        /// <summary>
        /// Handler for BackBtn; each click either repeats the current step so its own sub-counter
        /// advances, or moves to the next numbered step.
        /// </summary>
        public void OnClickBack()
        {
            if (guideGroup == 1)
            {
                // Step 1 is replayed rather than advanced because PlayGuideStep1 advances
                // guide1Step internally; it is PlayGuideStep1 that finally calls
                // PlayGuideGroup1(2).
                if (currentGuideStep == 1)
                {
                    PlayGuideGroup1(1);
                }
                else
                {
                    // Saves the next step before playing it, e.g. a click on step 2 saves 3 and
                    // shows GuideStep3. PlayGuideGroup1 has no branch for 4, so a click on step 3
                    // only records step 4; PlayGuideStep4 then sets currentGuideStep to 4 so the
                    // following click reaches 5.
                    Trunk.SaveMgr.SetGuideStep(currentGuideStep + 1, false);
                    PlayGuideGroup1(currentGuideStep + 1);
                }
            }
            else if (guideGroup == 2)
            {
                // Step 6 repeats with the next guideStep6 sub-step; once the reward branch sets
                // currentGuideStep to 7, clicks go to PlayGuideStep7 instead.
                PlayGuideGroup2(currentGuideStep);
            }
            else if (guideGroup == 3)
            {
                PlayGuideGroup3(currentGuideStep);
            }
        }
        /// <summary>
        /// Plays one top-level step of group 1 and records it as current so OnClickBack can work
        /// out the next one.
        /// </summary>
        private void PlayGuideGroup1(int step)
        {
            currentGuideStep = step;
            if (step == 1)
            {
                PlayGuideStep1();
            }
            else if (step == 2)
            {
                // The callback shows GuideStep2's last child and unlocks BackBtn only after the
                // line has finished typing.
                BackBtn.interactable = false;
                PlayGuideStep2(() =>
                {
                    GuideStep2.transform.GetChild(GuideStep2.transform.childCount - 1).gameObject.SetActive(true);
                    BackBtn.interactable = true;
                });
            }
            else if (step == 3)
            {
                // Step 3 leaves BackBtn locked and tells listeners through RefreshGuideState,
                // passing 3 and GuideStep3's transform.
                BackBtn.interactable = false;
                GuideStep2.gameObject.SetActive(false);
                GuideStep3.gameObject.SetActive(true);
                Trunk.EventMgr.EventTrigger(ClientEventCode.RefreshGuideState, 3, GuideStep3.transform);
            }
            else if (step == 5)
            {
                // Step 4's overlay is closed first, then step 5 runs with BackBtn locked.
                StopGuide4();
                BackBtn.interactable = false;
                PlayGuideStep5();
            }
            else if (step == 6)
            {
                // StopGuide5 closes this panel and saves step 6, ending group 1.
                StopGuide5();
            }
        }
        /// <summary>
        /// Plays group 2: the step-6 dialogue sub-steps, the reward, then step 7.
        /// </summary>
        private void PlayGuideGroup2(int step)
        {
            currentGuideStep = step;
            if (step == 6)
            {
                if (guideStep6 == 1)
                {
                    // First dialogue line; its callback moves guideStep6 to 2.
                    BackBtn.interactable = false;
                    PlayGuideStep6(() =>
                    {
                        GuideStep6.transform.GetChild(GuideStep6.transform.childCount - 1).gameObject.SetActive(true);
                        currentGuideStep = 6;
                        BackBtn.interactable = true;
                        guideStep6++;
                    });
                }
                else if (guideStep6 == 2)
                {
                    // Sub-step 2 hides child 1 and shows child 2, since index guideStep6 - 1 is
                    // the previous sub-step's child.
                    BackBtn.interactable = false;
                    GuideStep6.transform.GetChild(guideStep6 - 1).gameObject.SetActive(false);
                    GuideStep6.transform.GetChild(guideStep6).gameObject.SetActive(true);
                    Step1ContentTxt.text = "";
                    PlayGuideStep6_2(() =>
                    {
                        GuideStep6.transform.GetChild(GuideStep6.transform.childCount - 1).gameObject.SetActive(true);
                        currentGuideStep = 6;
                        BackBtn.interactable = true;
                        guideStep6++;
                    });
                }
                else if (guideStep6 == 3)
                {
                    // Sub-step 3 hides child 2 and the child at childCount - 4 while the naming
                    // screen is open.
                    BackBtn.interactable = false;
                    GuideStep6.transform.GetChild(guideStep6 - 1).gameObject.SetActive(false);
                    GuideStep6.transform.GetChild(GuideStep6.transform.childCount - 4).gameObject.SetActive(false);
                    Step1ContentTxt.text = "";
                    // SetName runs its callback only when the naming screen's confirm button is
                    // pressed. The callback raises guideStep6 to 4 and calls PlayGuideGroup2(6) at
                    // once, so sub-step 4 starts without another click.
                    SetName(() =>
                    {
                        currentGuideStep = 6;
                        BackBtn.interactable = true;
                        guideStep6++;
                        GuideStep6.transform.GetChild(GuideStep6.transform.childCount - 4).gameObject.SetActive(true);
                        PlayGuideGroup2(6);
                        
                    });
                }
                else if (guideStep6 == 4)
                {
                    BackBtn.interactable = false;
                    // Hides the naming screen (childCount - 2, the object SetName opens) and shows
                    // child 3 for sub-step 4.
                    GuideStep6.transform.GetChild(GuideStep6.transform.childCount - 2).gameObject.SetActive(false);
                    GuideStep6.transform.GetChild(guideStep6 - 1).gameObject.SetActive(true);
                    Step1ContentTxt.text = "";
                    PlayGuideStep6_4(() =>
                    {
                        currentGuideStep = 6;
                        BackBtn.interactable = true;
                        guideStep6++;
                    });
                }
                else if (guideStep6 == 5)
                {
                    BackBtn.interactable = false;
                    // Sub-step 5 swaps child 3 for child 4.
                    GuideStep6.transform.GetChild(guideStep6 - 2).gameObject.SetActive(false);
                    GuideStep6.transform.GetChild(guideStep6 - 1).gameObject.SetActive(true);
                    Step1ContentTxt.text = "";
                    PlayGuideStep6_5(() =>
                    {
                        currentGuideStep = 6;
                        BackBtn.interactable = true;
                        guideStep6++;
                    });
                }
                else
                {
                    // Any guideStep6 above 5 ends the dialogue: BackBtn and GuideStep6 are hidden
                    // before the reward window opens.
                    BackBtn.gameObject.SetActive(false);
                    GuideStep6.SetActive(false);
                    // Money is set to 500, not added, and the same 500 is the count in the reward
                    // shown next.
                    Singleton<PlayerModel>.Ins.PlayerInfo.MoneyValue = 500;
                    Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateMoney);
                    // Setting 7 here means a later OnClickBack calls PlayGuideGroup2(7), which
                    // goes to PlayGuideStep7.
                    currentGuideStep = 7;
                    RewardInfo reward = new RewardInfo();
                    reward.itemid = 10002;
                    reward.count = 500;
                    reward.type = 1;
                    // The quality comes from the item config looked up by the reward's item id.
                    var config = Trunk.ConfigMgr.ItemData.ItemDic[reward.itemid];
                    reward.quality = config.Item_Quality;
                    // Step 7 starts only when the reward window calls back.
                    Trunk.PanelMgr.Open<UIGetRewardNew>(new UIGetRewardNew.Param(new List<RewardInfo>() { reward }, () =>
                    {
                        PlayGuideStep7();
                    }));
                }
            }
            else if (step == 7)
            {
                PlayGuideStep7();
            }
        }
        /// <summary>
        /// Plays group 3; only step 8 is handled, and only its first sub-step starts here.
        /// </summary>
        private void PlayGuideGroup3(int step)
        {
            currentGuideStep = step;
            if (step == 8)
            {
                // Every call shows GuideStep8 and locks BackBtn, even when guide8step is past 1
                // and nothing else happens.
                GuideStep8.SetActive(true);
                BackBtn.interactable = false;
                if (guide8step == 1)
                {
                    // Sub-step 1 starts after a delay of 100 on TimerMgr.
                    Trunk.TimerMgr.DoOnce(100, () => 
                    {
                        // Checked again inside the timer so two calls made during the delay start
                        // sub-step 1 only once. PlayGuideStep8 runs before the increment because
                        // it reads guide8step == 1.
                        if (guide8step == 1) 
                        {
                            PlayGuideStep8();
                            guide8step++;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Steps through the opening dialogue using guide1Step; each call plays the current
        /// sub-step, and the typing callback increments the counter for the next call.
        /// </summary>
        public void PlayGuideStep1()
        {
            // Counter value 1 is only a starting value: it becomes 2 and recurses, so the first
            // call already shows the first line.
            if (guide1Step == 1)
            {
                guide1Step++;
                PlayGuideStep1();
            }
            else if (guide1Step == 2)
            {
                GuideStep1.gameObject.SetActive(true);
                // Each typed line locks BackBtn while typing and reveals GuideStep1's last child
                // once done.
                BackBtn.interactable = false;
                GuideStep1.transform.GetChild(guide1Step - 1).gameObject.SetActive(true);
                WriterEffect(Step1ContentTxt, "快看快看!!前面有个女孩儿好像被围了!!", () =>
                {
                    GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(true);
                    BackBtn.interactable = true;
                    guide1Step++;
                });
            }
            else if (guide1Step == 3)
            {
                BackBtn.interactable = false;
                // Index guide1Step - 2 is the previous line's child and guide1Step - 1 the current
                // one, e.g. for 3 it hides child 1 and shows child 2.
                GuideStep1.transform.GetChild(guide1Step - 2).gameObject.SetActive(false);
                GuideStep1.transform.GetChild(guide1Step - 1).gameObject.SetActive(true);
                GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(false);
                Step1ContentTxt.text = "";
                WriterEffect(Step1ContentTxt, "WC?哪呢????好久没遇到妹纸了!!!", () =>
                {
                    GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(true);
                    BackBtn.interactable = true;
                    guide1Step++;
                });
            }
            else if (guide1Step == 4)
            {
                BackBtn.interactable = false;
                GuideStep1.transform.GetChild(guide1Step - 2).gameObject.SetActive(false);
                GuideStep1.transform.GetChild(guide1Step - 1).gameObject.SetActive(true);
                GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(false);
                Step1ContentTxt.text = "";
                WriterEffect(Step1ContentTxt, "前面那堆僵尸里面\t~", () =>
                {
                    GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(true);
                    BackBtn.interactable = true;
                    guide1Step++;
                });
            }
            else if (guide1Step == 5)
            {
                // Sub-step 5 hides the dialogue, points the fight camera at the red camp's view
                // target, and raises guide1Step to 6 before the delay so the next entry plays
                // sub-step 6.
                BackBtn.interactable = false;
                GuideStep1.transform.GetChild(guide1Step - 2).gameObject.SetActive(false);
                GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(false);
                GuideStep1.SetActive(false);
                Fight.FightManager.Instance.CameraCtrl.SetCameraTarget(Fight.FightManager.Instance.CampCtrl.RedCamp.View.Target, 2);
                guide1Step++;
                // After 2000 the panel returns with child 5 shown and BackBtn unlocked; a further
                // 3000 later sub-step 6 plays by itself unless a click gets there first.
                Trunk.TimerMgr.DoOnce(2000, () =>
                {
                    GuideStep1.SetActive(true);
                    GuideStep1.transform.GetChild(5).gameObject.SetActive(true);
                    GuideStep1.transform.GetChild(0).gameObject.SetActive(false);
                    GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 2).gameObject.SetActive(false);
                    BackBtn.interactable = true;
                    guide1Step_6Timer = Trunk.TimerMgr.DoOnce(3000, () =>
                    {
                        PlayGuideStep1();
                    });
                });
            }else if (guide1Step == 6)
            {
                BackBtn.interactable = false;
                // Cancels the automatic advance so sub-step 6 does not run a second time when a
                // click reached it first.
                Trunk.TimerMgr.ClearTimer(guide1Step_6Timer);
                GuideStep1.transform.GetChild(5).gameObject.SetActive(false);
                GuideStep1.transform.GetChild(0).gameObject.SetActive(true);
                GuideStep1.transform.GetChild(6).gameObject.SetActive(true);
                GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(false);
                GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 2).gameObject.SetActive(true);
                Step1ContentTxt.text = "";
                WriterEffect(Step1ContentTxt, ("队长队长，呆在面包车上开火把僵尸吸引过来，剩下就交给我吧！！"), () =>
                {
                    GuideStep1.transform.GetChild(GuideStep1.transform.childCount - 1).gameObject.SetActive(true);
                    BackBtn.interactable = true;
                    // Leaves the step-1 sequence by playing group step 2, which also sets
                    // currentGuideStep to 2.
                    PlayGuideGroup1(2);
                });
            }
        }
        /// <summary>
        /// Shows step 2's screen in place of step 1 and types its line, running callBack when
        /// typing ends.
        /// </summary>
        private void PlayGuideStep2(Action callBack)
        {
            GuideStep1.gameObject.SetActive(false);
            GuideStep2.gameObject.SetActive(true);
            WriterEffect(Step2ContentTxt, "僵尸来袭，把他们消灭掉我们就安全了！", callBack);
        }
        private void PlayGuideStep3(Action callBack)
        {
            GuideStep2.gameObject.SetActive(false);
            GuideStep3.gameObject.SetActive(true);
            WriterEffect(Step2ContentTxt, "僵尸来袭，把他们消灭掉我们就安全了！", callBack);
        }
        /// <summary>
        /// Hides step 3's overlay and BackBtn; PlayGuideStep4 shows BackBtn again.
        /// </summary>
        public void StopGuide3()
        {
            GuideStep3.gameObject.SetActive(false);
            BackBtn.gameObject.SetActive(false);
        }
        /// <summary>
        /// Public entry for step 4. It also sets currentGuideStep to 4, so the next click plays
        /// step 5 through PlayGuideGroup1.
        /// </summary>
        public void PlayGuideStep4()
        {
            // A time scale of 0 pauses scaled time; StopGuide5 sets it back to 1.
            Time.timeScale = 0;
            currentGuideStep = 4;
            BackBtn.gameObject.SetActive(true);
            GuideStep4.gameObject.SetActive(true);
            BackBtn.interactable = true;
            // Child 1 of GuideStep4 is passed to the fight panel's step-4 guide.
            Trunk.PanelMgr.Get<UIFightPanel>().PlayGuide4(GuideStep4.transform.GetChild(1));
        }
        public void StopGuide4()
        {
            GuideStep4.gameObject.SetActive(false);
            Trunk.PanelMgr.Get<UIFightPanel>().StopGuide4();
        }
        public void PlayGuideStep5()
        {
            GuideStep5.gameObject.SetActive(true);
            Trunk.PanelMgr.Get<UIFightPanel>().PlayGuide5(GuideStep5.transform);
        }
        /// <summary>
        /// Ends group 1: restores time scale, closes the fight panel's guide and this panel, and
        /// saves step 6 so the next OnOpen starts group 2.
        /// </summary>
        public void StopGuide5()
        {
            Trunk.PanelMgr.Get<UIFightPanel>().StopGuide5();
            Time.timeScale = 1;
            Trunk.PanelMgr.Close<UIGuidePanel>();
            Trunk.SaveMgr.SetGuideStep(6,false);
        }
        /// <summary>
        /// Public dialogue starters for the step-6 sub-steps; each shows GuideStep6 and types one
        /// line into Step6ContentTxt.
        /// </summary>
        public void PlayGuideStep6(Action callBack)
        {
            GuideStep6.gameObject.SetActive(true);
            WriterEffect(Step6ContentTxt, "谢谢你们救了我，我是小紫，出来寻找物资时，不小心把脚扭伤了...幸好遇到你们!", callBack);
        }
        public void PlayGuideStep6_2(Action callBack)
        {
            GuideStep6.gameObject.SetActive(true);
            WriterEffect(Step6ContentTxt, "我是...", callBack);
        }
        public void PlayGuideStep6_4(Action callBack)
        {
            GuideStep6.gameObject.SetActive(true);
            WriterEffect(Step6ContentTxt, "咳咳，我便是传说中“陌上人如玉，公子世无双”的马小帅啊，小紫大妹子，交个朋友呗~", callBack);
        }
        public void PlayGuideStep6_5(Action callBack)
        {
            GuideStep6.gameObject.SetActive(true);
            WriterEffect(Step6ContentTxt, "呃...这是一点点心意，请你们一定要收下！", callBack);
        }

        /// <summary>
        /// Opens the naming screen (GuideStep6's second-to-last child) with a random name from a
        /// fixed list. Its child 1 shows the name, child 2's first child re-rolls it and child 3
        /// confirms.
        /// </summary>
        private void SetName(System.Action callBack)
        {
            string[] allNames = new string[] { "稽戈", "王将臣", "世界楠", "破阵子", "苏笙", "高明", "单酒", "无名", "闪凡雁", "官翊" };
            string playerName = GetRandomString(allNames);
            var enterNamePanel = GuideStep6.transform.GetChild(GuideStep6.transform.childCount - 2).gameObject;
            enterNamePanel.gameObject.SetActive(true);
            Text nameTxt = enterNamePanel.transform.GetChild(1).GetComponent<Text>();
            nameTxt.text = playerName;
            var randomName = enterNamePanel.transform.GetChild(2).GetChild(0).GetComponent<Button>();
            // Re-rolling changes the captured playerName, so the confirm handler stores whatever
            // name is shown last.
            randomName.onClick.AddListener(() =>
            {
                playerName = GetRandomString(allNames);
                nameTxt.text = playerName;
            });
            var close = enterNamePanel.transform.GetChild(3).GetComponent<Button>();
            // Confirming writes the name to the player info, saves it, raises UpdateName, then
            // runs callBack.
            close.onClick.AddListener(() =>
            {
                Singleton<PlayerModel>.Ins.PlayerInfo.Name = playerName;
                Trunk.SaveMgr.SavePlayerInfo(Singleton<PlayerModel>.Ins.PlayerInfo);
                Trunk.EventMgr.EventTrigger(ClientEventCode.UpdateName);
                callBack?.Invoke();
            });
        }
        /// <summary>
        /// Picks by cumulative 0.1 bands: a roll of 0.25 passes 0.1 and 0.2 and stops at 0.3,
        /// giving names[2].
        /// </summary>
        private string GetRandomString(string[] names)
        {
            float rateVal = UnityEngine.Random.Range(0f, 1f);
            float threshold = 0;
            for (int i = 0; i < names.Length; i++)
            {
                threshold += 0.1f;
                if (rateVal <= threshold)
                {
                    return names[i];
                }
            }
            // Reached when the roll is above every band, e.g. any roll over 0.3 for a three-name
            // array.
            return String.Empty;
        }
        public void StopGuide6()
        {
        }

        /// <summary>
        /// Step 7 has two parts on the hall panel: part 1 highlights GuideStep7's child 1, part 2
        /// swaps in child 2.
        /// </summary>
        public void PlayGuideStep7()
        {
            if (guide7step == 1)
            {
                GuideStep7.SetActive(true);
                GuideStep7.transform.GetChild(guide7step).gameObject.SetActive(true);
                BackBtn.gameObject.SetActive(true);
                BackBtn.interactable = false;
                var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();
                hallPanel.PlayGuideStep7_1(GuideStep7.transform.GetChild(guide7step));
                // Records step 7 in SaveMgr.currentStep without calling SetGuideStep.
                Trunk.SaveMgr.currentStep = 7;
                guide7step++;
            }
            else if (guide7step == 2)
            {
                var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();
                hallPanel.StopGuideStep7_1();
                GuideStep7.transform.GetChild(guide7step - 1).gameObject.SetActive(false);
                GuideStep7.transform.GetChild(guide7step).gameObject.SetActive(true);

                hallPanel.PlayGuideStep7_2(GuideStep7.transform.GetChild(guide7step));
            }
        }

        /// <summary>
        /// Saves step 8 so the next OnOpen starts group 3, then hides step 7 on both panels and
        /// closes this panel.
        /// </summary>
        public void StopGuide7()
        {
            Trunk.SaveMgr.SetGuideStep(8, true);
            var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();
            GuideStep7.gameObject.SetActive(false);
            hallPanel.StopGuideStep7_2();
            Trunk.PanelMgr.Close<UIGuidePanel>();
        }

        /// <summary>
        /// Advances the step-8 guide across the hall panel and the soldier card panel; sub-step n
        /// shows GuideStep8's child n and hides child n - 1.
        /// </summary>
        public void PlayGuideStep8()
        {
            if (guide8step == 1)
            {
                var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();
                hallPanel.PlayGuideStep8_1(GuideStep8.transform.GetChild(guide8step));
                GuideStep8.transform.GetChild(guide8step).gameObject.SetActive(true);
            }
            else if(guide8step == 2)
            {
                var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();

                hallPanel.StopGuideStep8_1();
                GuideStep8.transform.GetChild(guide8step - 1).gameObject.SetActive(false);
                GuideStep8.transform.GetChild(guide8step).gameObject.SetActive(true);
                // The hall panel's part-2 guide starts after a delay of 50, and the counter moves
                // to 3 only then.
                Trunk.TimerMgr.DoOnce(50, () =>
                {
                    hallPanel.PlayGuideStep8_2(GuideStep8.transform.GetChild(guide8step));
                    guide8step++;
                });
            }
            else if(guide8step == 3)
            {
                var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();

                hallPanel.StopGuideStep8_2();
                GuideStep8.transform.GetChild(guide8step - 1).gameObject.SetActive(false);
                GuideStep8.transform.GetChild(guide8step).gameObject.SetActive(true);
                Trunk.TimerMgr.DoOnce(500, () =>
                {
                    // After a delay of 500 the card panel receives child 3 for its fight guide.
                    Trunk.PanelMgr.Get<UISoliderCardInfo>().PlayFightGuide(GuideStep8.transform.GetChild(guide8step));
                });
            }else if(guide8step == 4)
            {
                // Sub-step 4 waits for a press on child 3 of GuideStep8's child 4; the press opens
                // the card panel, shows child 0 again, moves to 5 and plays it.
                Trunk.PanelMgr.Get<UISoliderCardInfo>().StopFightGuide();
                GuideStep8.transform.GetChild(0).gameObject.SetActive(false);
                GuideStep8.transform.GetChild(guide8step - 1).gameObject.SetActive(false);
                GuideStep8.transform.GetChild(guide8step).gameObject.SetActive(true);
                GuideStep8.transform.GetChild(guide8step).transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
                {
                    Trunk.PanelMgr.Open<UISoliderCardInfo>(new UICardInfoUIParam(3, () =>
                    {
                    }));
                    GuideStep8.transform.GetChild(0).gameObject.SetActive(true);
                    guide8step++;
                    PlayGuideStep8();
                });
            }
            else if (guide8step == 5)
            {
                // Sub-steps 5 and 6 hand their child to the card panel's level guide and close
                // guide.
                GuideStep8.transform.GetChild(guide8step - 1).gameObject.SetActive(false);
                GuideStep8.transform.GetChild(guide8step).gameObject.SetActive(true);
                UISoliderCardInfo cardInfo = Trunk.PanelMgr.Get<UISoliderCardInfo>();
                cardInfo.PlayLevelGuide(GuideStep8.transform.GetChild(guide8step));
            }else if(guide8step == 6)
            {
                GuideStep8.transform.GetChild(guide8step - 1).gameObject.SetActive(false);
                GuideStep8.transform.GetChild(guide8step).gameObject.SetActive(true);
                UISoliderCardInfo cardInfo = Trunk.PanelMgr.Get<UISoliderCardInfo>();
                cardInfo.PlayCloseGuide(GuideStep8.transform.GetChild(guide8step));
            }
        }

        public void StopGuide8()
        {
        }

        /// <summary>
        /// Step 9 replaces GuideStep8 with GuideStep9; part 1 goes to the hall panel, part 2 to its
        /// chapter group's fight guide.
        /// </summary>
        public void PlayGuideStep9()
        {
            if (guide9step == 1)
            {
                GuideStep8.gameObject.SetActive(false);
                GuideStep9.gameObject.SetActive(true);
                GuideStep9.transform.GetChild(guide9step).gameObject.SetActive(true);
                var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();
                hallPanel.PlayGuideStep9_1(GuideStep9.transform.GetChild(guide9step));
            }
            else if (guide9step == 2)
            {
                GuideStep9.transform.GetChild(guide9step - 1).gameObject.SetActive(false);
                GuideStep9.transform.GetChild(guide9step).gameObject.SetActive(true);
                var hallPanel = Trunk.PanelMgr.Get<UIHallPanel>();
                hallPanel.StopGuideStep9_1();
                hallPanel.ChapterGroup.PlayFightGuide(GuideStep9.transform.GetChild(guide9step));
            }
        }

        /// <summary>
        /// Step 10 points the fight panel at a ready skill and types a prompt with no completion
        /// callback.
        /// </summary>
        public void PlayGuideGroup4(int step)
        {
            currentGuideStep = step;
            if (step == 10)
            {
                UIFightPanel fightPanel = Trunk.PanelMgr.Get<UIFightPanel>();
                GuideStep10.gameObject.SetActive(true);
                fightPanel.PlayGuideSkill(GuideStep10.transform);
                WriterEffect(Step10ContentTxt, "技能准备好了，点击使用吧！", null);
                // Turning off raycasts on BackBtn's image lets taps reach the skill button beneath
                // the overlay.
                BackBtn.GetComponent<Image>().raycastTarget = false;
                // After 5000 the skill guide is stopped, provided the fight panel is still there.
                Trunk.TimerMgr.DoOnce(5000, () =>
                {
                    if (fightPanel != null && fightPanel.gameObject != null)
                    {
                        fightPanel.StopGuideSkill();
                    }
                });
            }
        }


        /// <summary>
        /// Starts a typewriter reveal of content in text. Callers pass the finishing work as
        /// callBack, often unlocking BackBtn.
        /// </summary>
        private void WriterEffect(Text text,string content, Action callBack)
        {
            fullText = content;
            text.text = "";
            Typewriter(0, text, callBack);
        }
        /// <summary>
        /// Shows one more character every 0.1 seconds through DOTween, then runs callBack. For a
        /// two-character string it shows one, then two, and the third call finds index 2 not below
        /// length 2 and invokes the callback.
        /// </summary>
        private void Typewriter(int charIndex, Text text,Action callBack)
        {
            if (charIndex < fullText.Length) 
            {
                text.text = fullText.Substring(0, charIndex + 1);
                // Each pending step reads fullText afresh, so another WriterEffect call while
                // typing changes what this chain prints.
                DOVirtual.DelayedCall(0.1f, () => Typewriter(charIndex + 1, text,callBack));
            }
            else
            {
                callBack?.Invoke();
            }
        }
    }
}
