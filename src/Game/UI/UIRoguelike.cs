/*
 * Roguelike reward chooser. On open it reads the ChapterRisk config for the current chapter and
 * draws three options from a weighted pool of cards and roguelike entries into the three slots of
 * RoguelikeCont. The player takes one option, or watches an ad to take all three or to redraw,
 * with up to three redraws per opening. Taking options advances Trunk.Roguelike.PassedChapterId
 * and passes the choices to Trunk.Roguelike.SetChosed. Every close of the panel runs the callback
 * from Param.
 */
using Fight;
using Game.Util;
using Spine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIRoguelike : UIPanelBase
    {
        public Transform RoguelikeCont;

        /// <summary>
        /// The three options currently shown, rebuilt by each RefreshRoguelike call; entry i
        /// belongs to RoguelikeCont child i.
        /// </summary>
        private List<ChoseRoguelikeInfo> _currentChoseInfos = new List<ChoseRoguelikeInfo>();
        private Action callBack;
        private int chapterid;
        private ChapterRisk _chapterRisk;
        public Text LeftCountTxt;
        /// <summary>
        /// Redraws used since the panel opened. The label shows it as used/3, so it reads 0/3 at
        /// open.
        /// </summary>
        public int ResetCount;

        protected override void OnOpen()
        {
            base.OnOpen();
            var param1 = param as Param;
            ResetCount = 0;
            callBack = param1.callBack;
            LeftCountTxt.text = $"{ResetCount}/3";
            chapterid = Trunk.Roguelike.PassedChapterId;
            _chapterRisk = Trunk.ConfigMgr.ChapterRiskData.ChapterRiskDic[chapterid];
            RefreshRoguelike();
        }

        public void RefreshRoguelike()
        {
            // The pool joins card reward ids with roguelike ids, and their weights in the same
            // order, so each id and its weight share an index. This requires the paired config
            // arrays to have matching lengths.
            var rewardids = _chapterRisk.rewardIds.ToList();
            var rewardvalus = _chapterRisk.rewardValues.ToList();
            var roguelikes = _chapterRisk.extraParam1.ToList();
            var roguelikesOdds = _chapterRisk.extraParam2.ToList();
            var ids = rewardids.Concat(roguelikes).ToList();
            var weights = rewardvalus.Concat(roguelikesOdds).ToList();
            _currentChoseInfos.Clear();
            for (var i = 0; i < 3; i++)
            {
                var index = MathUtil.GetOdds(weights.ToArray());
                var id = ids[index];
                // Indexes below rewardids.Count are cards (type 1) and the rest are roguelike
                // entries (type 2). With 2 reward ids and 3 roguelike ids, indexes 0 and 1 are
                // cards and 2 to 4 are roguelikes. Every draw uses the same weights, so one entry
                // can fill several slots.
                var type = index <= rewardids.Count - 1 ? 1 : 2;
                ChoseRoguelikeInfo info = new ChoseRoguelikeInfo();
                info.id = id;
                info.type = type;
                _currentChoseInfos.Add(info);
                if (type == 1)
                {
                    var choseTrans = RoguelikeCont.GetChild(i);
                    var nameTxt = choseTrans.GetChild(1).GetComponent<Text>();
                    var cardTrans = choseTrans.GetChild(3);
                    var cardIcon = cardTrans.GetChild(0).GetComponent<Image>();
                    var cardDesc = cardTrans.GetChild(1).GetComponent<Text>();
                    // The card is looked up by the id modulo 1000, so 2005 gives card 5, while the
                    // skill text uses the full id.
                    var card = Trunk.ConfigMgr.GetCard(id % 1000);
                    var skillv = Trunk.ConfigMgr.GetSkillV(id);
                    nameTxt.text = card.Name;
                    cardIcon.sprite = ResLoad.GetSprite($"CommonAtlas", card.Icon + "_L_Icon");
                    cardIcon.SetNativeSize();
                    cardDesc.text = skillv.desc1;
                    cardTrans.gameObject.SetActive(true);
                    // Each slot holds both a card subtree (child 3) and a roguelike subtree (child
                    // 2). The unused one is hidden because a redraw can change the slot's type.
                    choseTrans.GetChild(2).gameObject.SetActive(false);
                }
                else
                {
                    var roguelike = Trunk.ConfigMgr.RoguelikeData.RoguelikeDic[id];
                    var choseTrans = RoguelikeCont.GetChild(i);
                    var nameTxt = choseTrans.GetChild(1).GetComponent<Text>();
                    var roguelikeTrans = choseTrans.GetChild(2);
                    var quility = roguelikeTrans.GetChild(0).GetComponent<Image>();
                    var roguelikeIcon = roguelikeTrans.GetChild(1).GetComponent<Image>();
                    var roguelikeDesc = roguelikeTrans.GetChild(2).GetComponent<Text>();
                    nameTxt.text = roguelike.name;
                    quility.sprite = ResLoad.GetSprite("ChapterAtlas", $"RoguelikeQuility_{roguelike.level}");
                    var roguelikeType = (ERoguelikeType)roguelike.roguetype;
                    roguelikeIcon.sprite = ResLoad.GetSprite("ChapterAtlas", roguelikeType.ToString() + "_" + roguelike.level.ToString());
                    roguelikeDesc.text = roguelike.desc;
                    roguelikeTrans.gameObject.SetActive(true);
                    choseTrans.GetChild(3).gameObject.SetActive(false);
                }
            }
        }

        public void OnClickRoguelike(int index)
        {
            var infos = new List<ChoseRoguelikeInfo>();
            infos.Add(_currentChoseInfos[index]);
            Trunk.Roguelike.PassedChapterId++;
            // Advances to the next risk chapter but never past the number of ChapterRisk entries:
            // with 10 entries, chapter 10 stays at 10.
            Trunk.Roguelike.PassedChapterId = Mathf.Min(Trunk.Roguelike.PassedChapterId, Trunk.ConfigMgr.ChapterRiskData.ChapterRisk.Length);
            Trunk.Roguelike.SetChosed(infos);
            Trunk.PanelMgr.Close<UIRoguelike>();
        }

        public void OnClickReset()
        {
            // Allows three redraws per opening. ResetCount is raised inside the ShowAd callback,
            // not when the button is pressed.
            if (ResetCount < 3)
            {
                Trunk.AdsMgr.ShowAd(() =>
                {
                    ResetCount++;
                    LeftCountTxt.text = $"{ResetCount}/3";
                    RefreshRoguelike();
                }, "SupplyRefresh");
            }
            else
            {
                Trunk.PanelMgr.Open<UITip>(new UITip.Param($"刷新次数不足..."), false);
            }
        }

        public void OnClickAllGet()
        {
            Trunk.AdsMgr.ShowAd(() =>
            {
                Trunk.Roguelike.PassedChapterId++;
                Trunk.Roguelike.PassedChapterId = Mathf.Min(Trunk.Roguelike.PassedChapterId, Trunk.ConfigMgr.ChapterRiskData.ChapterRisk.Length);
                Trunk.Roguelike.SetChosed(_currentChoseInfos);
                Trunk.PanelMgr.Close<UIRoguelike>();
                Trunk.PanelMgr.Close<UIRoguelike>();
            }, "SupplyAll");

        }

        protected override void OnClose()
        {
            base.OnClose();
            callBack?.Invoke();
        }

        public class Param : UIParam
        {
            public Action callBack;
            public Param(Action callBack)
            {
                this.callBack = callBack;
            }
        }
    }
}
