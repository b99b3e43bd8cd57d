/*
 * Lists the roguelike choices collected so far. For each entry in
 * Trunk.Roguelike.AllRoguelikeInfos it clones ItemObj under RoguelikeCont and fills either a card
 * view or a roguelike view, plus an "x" count label. Each OnOpen call runs RefreshRoguelike, which
 * adds rows without removing existing children.
 */
using Game.Util;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIRoguelikeList : UIPanelBase
    {


        public Transform RoguelikeCont;

        private List<ChoseRoguelikeInfo> _currentChoseInfos = new List<ChoseRoguelikeInfo>();

        public GameObject ItemObj;

        protected override void OnOpen()
        {
            base.OnOpen();
            RefreshRoguelike();

        }

        public void RefreshRoguelike()
        {
            foreach (var item in Trunk.Roguelike.AllRoguelikeInfos)
            {
                var go = GameObject.Instantiate(ItemObj, RoguelikeCont);
                var nameTxt = go.transform.GetChild(1).GetComponent<Text>();
                // Type 1 entries are cards shown through child 2/0, and anything else is a
                // roguelike entry shown through child 2/1. Only the matching subtree is activated
                // here.
                if (item.Value.type == 1)
                {

                    var cardTrans = go.transform.GetChild(2).GetChild(0);
                    var cardIcon = cardTrans.GetChild(1).GetComponent<Image>();
                    var card = Trunk.ConfigMgr.GetCard((item.Value.id % 1000));
                    nameTxt.text = card.Name;
                    cardIcon.sprite = ResLoad.GetSprite($"CommonAtlas", card.Icon + "_L_Icon");
                    cardIcon.SetNativeSize();
                    // Shows the fight value from MathUtil.GetSoliderFight, computed from the level
                    // Trunk.Roguelike holds for this card and the card's quality. As in
                    // UIRoguelike, the card id is the entry id modulo 1000.
                    cardTrans.GetChild(3).GetComponent<Text>().text = MathUtil.GetSoliderFight(Trunk.Roguelike.GetRoguelikeSoliderLv((item.Value.id % 1000)), card.Quality).ToString();
                    cardTrans.GetChild(0).GetComponent<Image>().sprite = ResLoad.GetSprite($"CommonAtlas", $"Quality{card.Quality}");
                    cardTrans.gameObject.SetActive(true);
                }
                else
                {
                    var roguelikeTrans = go.transform.GetChild(2).GetChild(1);
                    var quility = roguelikeTrans.GetChild(0).GetComponent<Image>();
                    var roguelikeIcon = roguelikeTrans.GetChild(1).GetComponent<Image>();
                    var roguelikeDesc = roguelikeTrans.GetChild(2).GetComponent<Text>();
                    nameTxt.text = item.Value.roguelike.name;
                    quility.sprite = ResLoad.GetSprite("ChapterAtlas", $"RoguelikeQuility_{item.Value.roguelike.level}");
                    var roguelikeType = (ERoguelikeType)item.Value.roguelike.roguetype;
                    roguelikeIcon.sprite = ResLoad.GetSprite("ChapterAtlas", roguelikeType.ToString() + "_" + item.Value.roguelike.level.ToString());
                    roguelikeDesc.text = item.Value.roguelike.desc;
                    roguelikeTrans.gameObject.SetActive(true);
                }
                // Shows the entry's count prefixed with "x", so a count of 2 reads x2.
                go.transform.GetChild(3).GetChild(0).GetComponent<Text>().text = "x" + item.Value.count.ToString();
                go.SetActive(true);
            }
        }
    }
}
