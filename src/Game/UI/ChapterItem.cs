/*
 * Fills one chapter card in the chapter list. Refresh sets the title, description, artwork and
 * lock overlay from a Chapter and its EChapterState. RefreshFight writes the recommended fight
 * value for a given node. GetChapterCN turns the chapter number into a Chinese chapter label.
 */
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class ChapterItem : MonoBehaviour
    {
        public Text ChapterTitleTxt;
        public Text ChapterContentTxt;
        public Text FightValue;
        public Image ChapterBigImg;
        public GameObject LockState;
        public GameObject UnLockState;
        public Chapter Chapter { get; private set; }
        public EChapterState ChapterState { get; private set; }

        public string[] CnNum = new string[]
    {
            "一","二", "三","四","五","六","七","八", "九"
    };

        public void Refresh(Chapter chapter, EChapterState chapterState)
        {
            ChapterState = chapterState;
            Chapter = chapter;
            // Only the ID modulo 1000 goes into the label, e.g. ID 1012 gives 12.
            var chapterCN = GetChapterCN(chapter.ID % 1000);
            var colorTxt = chapterState == EChapterState.UnPassed ? "Lock" : "";
            ChapterTitleTxt.text = string.Format("<color=#000000>{0}:</color><color=#F8B300>{1}</color>", chapterCN, chapter.name);

            string spriteName = string.Format("Chapter{0}{1}", chapter.ID, colorTxt);
            // Unpassed chapters show the shared "ChapterLock" artwork instead of the chapter's own
            // sprite, with the lock overlay active.
            if (chapterState != EChapterState.UnPassed)
            {
                ChapterBigImg.sprite = ResLoad.GetSprite("UIChapterAtlas", spriteName);
                ChapterBigImg.SetNativeSize();
            }
            else
            {
                ChapterBigImg.sprite = ResLoad.GetSprite("UIChapterAtlas", "ChapterLock");
                ChapterBigImg.SetNativeSize();
            }

            LockState.SetActive(chapterState == EChapterState.UnPassed);
            UnLockState.SetActive(!(chapterState == EChapterState.UnPassed));
            ChapterContentTxt.text = Chapter.desc;
        }

        public void RefreshFight(int chapterId, int nodeId)
        {
            // Node ids below 1 are raised to 1 before the fight lookup.
            nodeId = Mathf.Max(1, nodeId);
            FightValue.text = "推荐战力:" + MathUtil.GetChapterFight(chapterId, nodeId).ToString();
        }

        public string GetChapterCN(int num)
        {
            // 999 and above get a fixed label instead of a number.
            if(num >= 999) {
                return "调试关卡";
            }
            else if (num < 10)
            {
                return "第" + CnNum[num - 1] + "章";
            }
            else if (num == 10)
            {
                return "第十章";
            }
            else
            {
                // Builds the tens digit, then "十", then the units digit when it is nonzero. For
                // example, 12 gives "第一十二章" and 20 gives "第二十章"; 10 is handled separately above as
                // "第十章".
                return "第" + CnNum[num / 10 - 1] + "十" + (num % 10 == 0 ? "" : CnNum[num % 10 - 1]) + "章";

            }
        }
    }

}
