/*
 * Drives the in-battle HUD. At init it reads chapter timing and the equipped camp skill, at open
 * it builds the card items, and every frame it refreshes card cooldowns and costs, the camp-skill
 * cooldown and the hero summon cooldown. Event-bus callbacks feed it elapsed time, stars, guide
 * steps, hero deaths and soldier skill casts, while FightManager and Trunk.FightMgr receive
 * summons, camp skill casts and the star multiplier. Guide methods temporarily reparent the card,
 * bottom bar and skill widgets into guide containers; they must run Play before Stop, because
 * StartCont and SkillPare record what to restore. Blood bars, heads, talk bubbles and pooled float
 * values are created on request.
 */
using DG.Tweening;
using Fight;
using Game;
using Game.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Game.UI
{
    public class UIFightPanel : UIPanelBase
    {
        /// <summary>
        /// Guide progress read from the save in OnInit; the panel moves it from 10 to 11 when the
        /// skill guide starts and from 11 to 999 when it ends.
        /// </summary>
        private int GuideStep = -1;
        public Text TimerCounter;
        public Text ChapterDesc;
        public Text TotalStarts;
        public Image SkillIcon;
        public Image SkillCD;
        public UIFight_Blood BloodUI;
        public UIFight_LittelHead LittelHead;
        public Transform CardItemContent;
        public CardItem_Fight CardItem;
        public GameObject SetBtn;
        public GameObject BottomObj;
        private FightUIParam Param;
        /// <summary>
        /// Chapter length in seconds; the timer label shows TotalTime minus elapsed time.
        /// </summary>
        int TotalTime;
        Transform StartCont;
        List<CardItem_Fight> CardItems;
        /// <summary>
        /// Float value objects currently on screen; each one is removed again when its tween
        /// callback returns it to the pool.
        /// </summary>
        List<GameObject> FloatValuePool = new List<GameObject>();
        public Transform TalkCont;
        public RectTransform FloatValueCont;
        public Transform SkillPare;
        public Image GrayBack;
        public Image GrayIcon;
        public Image HeroPro;
        public Transform HeroCont;

        /// <summary>
        /// Hero summon cooldown: HeroCdPro accumulates seconds toward TotalHeroCD only while
        /// HeroUnLock and HeroCding are both set and the fight is in the Game state.
        /// </summary>
        public bool HeroUnLock = false;
        public bool HeroCding;
        public float HeroCdPro;
        public float TotalHeroCD = 10;
        public GameObject skillFireTip;
        public Transform skillFireCont;
        public Transform SkillEffect;
        public Transform SkillEffect1;
        /// <summary>
        /// skillCding means the camp-skill cooldown is filling, and skillSpell means skill 1's
        /// timed effect is active; the skill button works only when both are false.
        /// </summary>
        public bool skillCding;
        public float skillCdPro;
        public bool skillSpell;
        /// <summary>
        /// Skill-fire tips on screen, oldest first; each new tip pushes the oldest one out.
        /// </summary>
        Queue<GameObject> fireTipQueue = new Queue<GameObject>();
        public Image skillIcon;
        public GameObject skillObj;
        CampSkillInfo _curSkillInfo;
        float _curSkillCD;
        /// <summary>
        /// Timer ids kept so OnDestroy can cancel pending skill timers.
        /// </summary>
        int onTriggerCampSkill_3Timer;
        int onTriggerCampSkill_1Timer;
        protected override void OnAddListener()
        {
            base.OnAddListener();
            Trunk.EventMgr.AddListener(ClientEventCode.RefreshFightTimer, OnRefreshTimer);
            Trunk.EventMgr.AddListener(ClientEventCode.RefreshGuideState, OnRefreshGuideState);
            Trunk.EventMgr.AddListener(ClientEventCode.OnHeroDeath, _OnHeroDeath);
            Trunk.EventMgr.AddListener(ClientEventCode.OnSoliderSkill, _solderSkill);
        }
        protected override void OnRemoveListener()
        {
            base.OnRemoveListener();
            Trunk.EventMgr.RemoveListener(ClientEventCode.RefreshFightTimer);
            Trunk.EventMgr.RemoveListener(ClientEventCode.RefreshGuideState);
            Trunk.EventMgr.RemoveListener(ClientEventCode.OnHeroDeath);
            Trunk.EventMgr.RemoveListener(ClientEventCode.OnSoliderSkill);
        }
        /// <summary>
        /// objs[0] is elapsed seconds, parsed as a float and truncated, so 12.8 shows as 12;
        /// objs[1] is the current star count. Going through ToString accepts both boxed numbers and
        /// strings.
        /// </summary>
        void OnRefreshTimer(object[] objs)
        {
            float timer = float.Parse(objs[0].ToString());
            RefreshTimer((int)timer);
            int stars = int.Parse(objs[1].ToString());
            RefreshStar(stars);
        }
        protected override void OnInit(UIParam param)
        {
            base.OnInit(param);
            Param = param as FightUIParam;
            // Risk chapters take their length from the risk model by node; other chapters index
            // ChapterDic by chapter id, then by node.
            TotalTime = Param.ChapterId == ChapterUtil.RiskChapterId ? Singleton<ChapterUtil>.Ins.GetChapterRiskModel(Param.Node).TotalTime : Singleton<ChapterUtil>.Ins.ChapterDic[Param.ChapterId][Param.Node].TotalTime;
            if (Param.ChapterId != ChapterUtil.RiskChapterId)
            {
                // Only the last three digits of the chapter id are shown, e.g. chapter 1003, node
                // 2 displays 3-2.
                ChapterDesc.text = string.Format("关卡 {0}-{1}", Param.ChapterId % 1000, Param.Node);

            }
            else
            {
                ChapterDesc.text = string.Format("阶段 {0}", Param.Node);
            }

            GuideStep = Trunk.SaveMgr.GetGuideStep();

            // 释放技能初始化啊
            _refreshSkillInfo();
        }
        protected override void OnOpen()
        {
            base.OnOpen();
            // Elapsed time 0 shows the full TotalTime before the first RefreshFightTimer event
            // arrives.
            RefreshTimer(0);
            CreateCardList();
            // Starts the camp-skill cooldown from skillCdPro, which is 0 on a fresh panel.
            skillCding = true;
            // Risk fights hide the card bar, the star counter and the camp-skill button.
            if (FightManager.Instance.FightType == EFightType.Risk)
            {
                CardItemContent.gameObject.SetActive(false);
                TotalStarts.transform.parent.gameObject.SetActive(false);
                SkillIcon.transform.parent.gameObject.SetActive(false);
            }
            if (Trunk.SaveMgr.GetGuideStep() == -1)
            {
                SetBtn.gameObject.SetActive(false);
                BottomObj.SetActive(false);
            }
            // The hero slot opens only in normal fights once PassedChapter reaches 1004. It starts
            // with an empty cooldown, so the first summon comes after TotalHeroCD seconds.
            if (Singleton<PlayerModel>.Ins.PlayerInfo.PassedChapter >= 1004 && FightManager.Instance.FightType == EFightType.Fight)
            {
                HeroCont.gameObject.SetActive(true);
                HeroUnLock = true;
                HeroCding = true;
                HeroCdPro = 0;
                HeroPro.fillAmount = 0;
            }
            else
            {
                HeroCont.gameObject.SetActive(false);
            }
        }
        public void OnClickPause()
        {
            Trunk.PanelMgr.Open<UIFightSetting>();
        }
        void RefreshTimer(int timer)
        {
            // E.g. TotalTime 180 with 65 seconds elapsed gives 115 and shows 01:55.
            int surplusTimer = TotalTime - timer;
            TimerCounter.text = TimerUtil.TimerStr(surplusTimer);
        }
        void RefreshStar(int stars)
        {
            TotalStarts.text = stars.ToString();
        }
        void OnRefreshGuideState(object[] objs)
        {
            int guideIndex = int.Parse(objs[0].ToString());
            // Guide step 3 lifts the first card into the guide container passed as objs[1]. Its
            // world position is restored after reparenting so it stays in place, and it is placed
            // third among its siblings.
            if (guideIndex == 3)
            {
                Vector3 pos = CardItems[0].transform.position;
                Transform parCont = objs[1] as Transform;
                CardItems[0].transform.SetParent(parCont);
                CardItems[0].transform.position = pos;
                CardItems[0].transform.SetSiblingIndex(2);
            }
        }
        public void StopGuide3()
        {
            // Returns the first card to the card bar and reopens the bottom bar with children 1
            // and 2 hidden; PlayGuide4 shows child 1 again.
            CardItems[0].transform.SetParent(CardItemContent);
            BottomObj.SetActive(true);
            BottomObj.transform.GetChild(1).gameObject.SetActive(false);
            BottomObj.transform.GetChild(2).gameObject.SetActive(false);
            CardItems[0].SetCostMask(false);
        }
        public void PlayGuide4(Transform startCont)
        {
            // Child 1 must be captured before SetParent, because moving it out changes which child
            // sits at index 1; StopGuide4 and StopGuide5 rely on StartCont being set here.
            StartCont = BottomObj.transform.GetChild(1);
            BottomObj.transform.GetChild(1).gameObject.SetActive(true);
            BottomObj.transform.GetChild(1).SetParent(startCont);
        }
        public void StopGuide4()
        {
            // Restores it as the second child of BottomObj's parent, not inside BottomObj.
            StartCont.SetParent(BottomObj.transform.parent);
            StartCont.transform.SetSiblingIndex(1);
        }
        public void PlayGuide5(Transform cardCont)
        {
            // Same lift as guide step 3, but into cardCont.
            Vector3 pos = CardItems[0].transform.position;
            CardItems[0].transform.SetParent(cardCont);
            CardItems[0].transform.position = pos;
            CardItems[0].transform.SetSiblingIndex(2);
        }
        public void StopGuide5()
        {
            // The card goes to BottomObj's parent rather than back to CardItemContent, and
            // StartCont moves to the front of its siblings.
            CardItems[0].transform.SetParent(BottomObj.transform.parent);
            StartCont.transform.SetAsFirstSibling();
        }
        void CreateCardList()
        {
            // Rebuilt from HoldCardModel.FightCards on each open by cloning the CardItem template;
            // each item's index follows list order.
            CardItems = new List<CardItem_Fight>();
            CardInfo[] cards = Singleton<HoldCardModel>.Ins.FightCards.ToArray();
            for (int i = 0; i < cards.Length; i++)
            {
                GameObject obj = GameObject.Instantiate(CardItem.gameObject, CardItemContent);
                CardItem_Fight item = obj.GetComponent<CardItem_Fight>();
                item.Init(i, cards[i]);
                CardItems.Add(item);
                obj.SetActive(true);
            }
        }
        /// <summary>
        /// Hero and skill cooldowns advance by scaled Time.deltaTime, so the settings panel's
        /// timeScale of 0 freezes them.
        /// </summary>
        private void Update()
        {
            int currentStar = FightManager.Instance.CurrentStars; // Trunk.FightMgr is null while the panel closes after leaving the fight
            if (CardItems != null)
            {
                for (int i = 0; i < CardItems.Count; i++)
                {
                    CardItems[i].RefrshCD();
                    CardItems[i].RefreshCost(currentStar);
                }
            }

            _refreshSkillCD();

            //冷却
            if (HeroCding && FightManager.Instance.FightState == EFightState.Game && HeroUnLock)
            {
                HeroCdPro += Time.deltaTime;
                HeroPro.fillAmount = HeroCdPro / TotalHeroCD;
                if (HeroCdPro >= TotalHeroCD)
                {
                    GrayBack.gameObject.SetActive(false);
                    GrayIcon.gameObject.SetActive(false);
                    HeroCding = false;
                    FightManager.Instance.SummonHero();
                }
            }

        }
        public UIFight_Blood CreateBloodUI(ECampType campType, bool isBoss = false)
        {
            // Returns null when the panel is inactive, so callers must handle a missing bar.
            if (gameObject != null && gameObject.activeSelf)
            {
                UIFight_Blood uibg = GameObject.Instantiate(BloodUI.gameObject, BloodUI.ParentRect).GetComponent<UIFight_Blood>();
                uibg.Init(campType, isBoss);
                return uibg;
            }
            return null;
        }
        public UIFight_LittelHead CreateLittleHead(int soliderid, ECampType campType)
        {
            // Ids 1001–1999 map to a card id by their last three digits, e.g. 1012 gives card 12
            // and the icon "<card icon>_s". Ids 6001 and up use "<id>_Icon_s", e.g. "6003_Icon_s".
            // Any other id, or an unknown card, yields null.
            if (soliderid >= 1001 && soliderid < 2000)
            {
                Card card = Trunk.ConfigMgr.GetCard(soliderid % 1000);
                if (card != null)
                {
                    UIFight_LittelHead head = GameObject.Instantiate(LittelHead.gameObject, LittelHead.Parent).GetComponent<UIFight_LittelHead>();
                    head.InitHeadIcon(card.Icon + "_s", campType);
                    return head;
                }
            }
            else if (soliderid >= 6001)
            {
                UIFight_LittelHead head = GameObject.Instantiate(LittelHead.gameObject, LittelHead.Parent).GetComponent<UIFight_LittelHead>();
                head.InitHeadIcon(soliderid.ToString() + "_Icon_s", campType);
                return head;
            }
            return null;
        }
        public UISoliderTalk CreateTalk(SoliderV solider, ECampType campType)
        {
            // The pooled bubble is returned inactive and parented under TalkCont.
            GameObject talkGo = Trunk.PoolMgr.GetObj("UISoliderTalk");
            talkGo.SetActive(false);
            UISoliderTalk talk = talkGo.GetComponent<UISoliderTalk>();
            talk.ShowTalk(solider.talkContent);
            talk.transform.SetParent(TalkCont);
            return talk;
        }
        public void OnFloatValue(ECampType campType, int value, Vector2 screenPoint)
        {
            Vector2 localPoint;
            // With a null camera, RectTransformUtility converts as for an overlay canvas.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(FloatValueCont, screenPoint, null, out localPoint);
            GameObject go = Trunk.PoolMgr.GetObj("FloatValue");
            go.transform.SetParent(FloatValueCont);
            float randomX = 0;
            float randomY = 0;
            // Each axis gets an integer offset on a random side, -50 to -21 or 20 to 49, because
            // int Random.Range excludes its max. The number therefore never lands exactly on the
            // point: e.g. point (100, 200) with offsets -30 and 25 gives (70, 225).
            if (UnityEngine.Random.Range(-1f, 1f) > 0)
            {
                randomX = UnityEngine.Random.Range(-50, -20);
            }
            else
            {
                randomX = UnityEngine.Random.Range(20, 50);
            }

            if (UnityEngine.Random.Range(-1f, 1f) > 0)
            {
                randomY = UnityEngine.Random.Range(-50, -20);
            }
            else
            {
                randomY = UnityEngine.Random.Range(20, 50);
            }

            go.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            (go.transform as RectTransform).anchoredPosition = localPoint + new Vector2(randomX, randomY);
            go.gameObject.SetActive(true);
            FloatValue fv = go.GetComponent<FloatValue>();
            FloatValuePool.Add(go);
            // Once FloatValue's tween ends, the callback returns the object to the pool and drops
            // it from FloatValuePool.
            fv.StartShow(campType, value, (GameObject o) =>
            {
                Trunk.PoolMgr.PutObj(o);
                FloatValuePool.Remove(o);
            });
        }
        protected override void OnClose()
        {
            base.OnClose();
            Trunk.SoundMgr.StopMusic();
            // on close, not OnDestroy: the panel is destroyed after its close animation, when the hall may have opened its own guide
            Trunk.PanelMgr.Close<UIGuidePanel>();
        }

        public void PlayGuideSkill(Transform cont)
        {
            // SkillPare records the skill button's original container so StopGuideSkill can put it
            // back; call this first.
            SkillPare = SkillIcon.transform.parent.parent;
            SkillIcon.transform.parent.SetParent(cont);
            SkillIcon.transform.parent.SetSiblingIndex(1);

            // After reparenting, child 2 of cont is the frame, which is moved to the skill icon's
            // height.
            Transform selectFrame = SkillIcon.transform.parent.parent.GetChild(2);
            selectFrame.position = new Vector3(selectFrame.position.x, SkillIcon.transform.position.y, 0);
        }
        public void StopGuideSkill()
        {
            // Acts only at step 11 and then sets 999, so repeated calls do nothing.
            if (GuideStep == 11)
            {
                SkillIcon.transform.parent.SetParent(SkillPare);
                GuideStep = 999;
                Trunk.PanelMgr.Close<UIGuidePanel>();
            }

        }

        void _OnHeroDeath(object[] objs)
        {
            // Death grays the hero button and restarts the cooldown from zero; Update summons
            // again after another TotalHeroCD seconds.
            GrayBack.gameObject.SetActive(true);
            GrayIcon.gameObject.SetActive(true);
            HeroCding = true; HeroCdPro = 0;
        }

        void _solderSkill(object[] objs)
        {
            var skillId = int.Parse(objs[0].ToString());
            // Skill ids carry the soldier card id offset by 1000, e.g. 1005 gives card 5; ids of
            // 6000 and up, and 1013, show no tip.
            var soldierId = skillId - 1000;
            if (skillId >= 6000 || skillId == 1013)
            {
                return;
            }

            var card = Trunk.ConfigMgr.GetCard(soldierId);
            var tip = GameObject.Instantiate(skillFireTip, skillFireCont);
            tip.transform.position = skillFireTip.transform.position;
            // Only one older tip is kept: the front of the queue slides up 200 units over 0.3 s
            // and is destroyed if it is still active.
            if (fireTipQueue.Count > 0)
            {
                GameObject proTip = fireTipQueue.Dequeue();
                float proY = (proTip.transform as RectTransform).anchoredPosition.y;
                (proTip.transform as RectTransform).DOAnchorPosY(proY + 200, 0.3f).OnComplete(() =>
                {
                    if (proTip != null && proTip.activeSelf)
                    {
                        GameObject.Destroy(proTip);
                    }
                });
            }
            fireTipQueue.Enqueue(tip);
            tip.gameObject.SetActive(true);
            // After 2 s the new tip fades over 0.3 s, then destroys whichever tip is at the front
            // of the queue at that moment: this one, or a newer one if this one was already pushed
            // out.
            tip.GetComponent<CanvasGroup>().DOFade(0, 0.3f).SetDelay(2).OnComplete(() =>
            {
                if (fireTipQueue.Count > 0)
                {
                    GameObject.Destroy(fireTipQueue.Dequeue());
                }
            });

            // Child 1 of the tip holds the soldier's card icon, sized to its sprite.
            var icon = tip.transform.GetChild(1).GetComponent<Image>();
            icon.sprite = ResLoad.GetSprite("ItemIconAtlas", card.Icon);
            icon.SetNativeSize();
        }


        void _refreshSkillInfo()
        {
            // The first camp skill flagged used is the equipped one; with none, the skill button
            // is hidden and its cooldown never runs.
            _curSkillInfo = Singleton<CampSkillModel>.Ins.campSkillInfos.Find(a => a.used == true);
            skillObj.SetActive(_curSkillInfo != null);
            if (_curSkillInfo != null)
            {
                skillIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", "campskill" + _curSkillInfo.ID.ToString());
                skillIcon.SetNativeSize();
                _curSkillCD = Singleton<CampSkillModel>.Ins.GetSkillCD(_curSkillInfo);
            }
        }

        void _refreshSkillCD()
        {
            // Fills SkillCD over _curSkillCD seconds of Game state, e.g. an 8 s cooldown shows
            // half full at 4 s.
            if (_curSkillInfo != null && skillCding && FightManager.Instance.FightState == EFightState.Game)
            {
                skillCdPro += Time.deltaTime;
                SkillCD.fillAmount = skillCdPro / _curSkillCD;
                if (skillCdPro >= _curSkillCD)
                {
                    skillCding = false;
                    SkillEffect1.gameObject.SetActive(true);
                    // The skill guide fires only at guide step 10, in chapter 1001 node 2, with
                    // the skill button visible. The save is set to 999 at once, so the guide is
                    // not replayed.
                    if (GuideStep == 10 && SkillIcon.transform.parent.gameObject.activeSelf && (Param.ChapterId == 1001 && Param.Node == 2))
                    {
                        GuideStep = 11;

                        Trunk.PanelMgr.Open<UIGuidePanel>();

                        Trunk.PanelMgr.Get<UIGuidePanel>().PlayGuideGroup4(10);
                        Trunk.SaveMgr.SetGuideStep(999);

                    }
                }
            }
        }

        public void OnClickSkill()
        {
            // Only a ready, idle skill can be cast. Skill 1 restarts its cooldown when its timed
            // effect ends. Skills 2 and 3 restart it at once, but only while Trunk.FightMgr
            // exists.
            if (!skillCding && !skillSpell)
            {
                switch (_curSkillInfo.ID)
                {
                    case 1:
                        _onTriggerCampSkill_1();
                        break;
                    case 2:
                        if (Trunk.FightMgr != null)
                        {
                            SkillEffect1.gameObject.SetActive(false);
                            skillCding = true;
                            skillCdPro = 0;
                            skillSpell = false;
                            Trunk.FightMgr.CampCtrl.BlueCamp.CampSkill_2(_curSkillInfo);
                        }
                        break;
                    case 3:
                        if (Trunk.FightMgr != null)
                        {
                            SkillEffect1.gameObject.SetActive(false);
                            skillCding = true;
                            skillCdPro = 0;
                            skillSpell = false;
                            // Skill 3's returned timer id is kept for OnDestroy.
                            onTriggerCampSkill_3Timer = Trunk.FightMgr.CampCtrl.BlueCamp.CampSkill_3(_curSkillInfo);
                        }
                        break;
                }
                // Casting during guide step 11 also ends the skill guide.
                if (GuideStep == 11)
                {
                    StopGuideSkill();
                }
            }
        }

        void _onTriggerCampSkill_1()
        {
            // skillSpell blocks recasting while the effect runs.
            skillSpell = true;
            SkillEffect1.gameObject.SetActive(false);

            SkillEffect.gameObject.SetActive(true);
            // StartMulti stays 2 for the configured duration of the skill's level, indexed by Lv -
            // 1 and multiplied by 1000, e.g. a value of 5 at level 1 gives 5000.
            FightManager.Instance.StartMulti = 2;
            var campSkillData = Trunk.ConfigMgr.CampSkillData.CampSkillDic[_curSkillInfo.ID];
            onTriggerCampSkill_1Timer = Trunk.TimerMgr.DoOnce(campSkillData.skill[_curSkillInfo.Lv - 1] * 1000, () =>
            {
                SkillEffect.gameObject.SetActive(false);
                FightManager.Instance.StartMulti = 1;
                skillCding = true;
                skillCdPro = 0;
                skillSpell = false;
            });
        }

        /// <summary>
        /// Cancels pending skill timers and resets StartMulti, so a panel destroyed during skill 1
        /// does not leave the multiplier at 2 or leave its timer callback pending.
        /// </summary>
        void OnDestroy()
        {
            // 清理副作用
            Trunk.TimerMgr.ClearTimer(onTriggerCampSkill_3Timer);
            Trunk.TimerMgr.ClearTimer(onTriggerCampSkill_1Timer);
            FightManager.Instance.StartMulti = 1;
        }
    }

    /// <summary>
    /// Opening parameter: the chapter id and the node within it; ChapterUtil.RiskChapterId marks
    /// risk mode.
    /// </summary>
    public class FightUIParam : UIParam
    {
        public int ChapterId;
        public int Node;

        public FightUIParam(int ChapterId, int Node)
        {
            this.ChapterId = ChapterId;
            this.Node = Node;
        }
    }
}
