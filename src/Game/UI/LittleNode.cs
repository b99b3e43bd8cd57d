/*
 * Displays one chapter node. RefreshState sets its 1-based ID, tint, label and passed sign from an
 * EChapterState. RefreshSelected only swaps the icon sprite between two atlas entries.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
	public class LittleNode : MonoBehaviour 
	{
        public Image Icon;
        public Text Index;
        public GameObject Sign;
        public int ID;
        
        public EChapterState chapterState;
        
        public void RefreshState(int index, EChapterState chapterState)
        {
            // ID and label are 1-based, so index 0 becomes node 1; UnPassed nodes are tinted gray
            // and get an empty label.
            this.ID = index+1;
            this.Icon.color = chapterState == EChapterState.UnPassed ? Color.gray : Color.white;
            this.Icon.sprite = Game.Util.ResLoad.GetSprite("UIChapterAtlas", "关卡不可用");
            this.Sign.SetActive(chapterState == EChapterState.Passed);
            this.Index.text = chapterState == EChapterState.UnPassed ? "" : (index + 1).ToString();
            this.chapterState = chapterState;
        }

        public void RefreshSelected(bool isSelected)
        {
            this.Icon.sprite = Game.Util.ResLoad.GetSprite("UIChapterAtlas", isSelected ? "关卡激活" : "关卡不可用");
        }

    }
}
