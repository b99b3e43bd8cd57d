/*
 * A camp skill cell of the camp skill panel: icon, name, level and an in-use mark; a slot with no
 * such skill shows locked. A tap on an unlocked skill (the cell's own button) opens its detail (the
 * callback). The cell is named SkillItem{id}.
 */
using System;
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class CampSkillItem : MonoBehaviour
    {
        public Image SkillIcon;
        public Text SkillName;
        public Text SkillLv;
        public GameObject UsedTag;
        public GameObject LockState;

        private CampSkillInfo _skillInfo;
        private Action<CampSkillInfo> _onClick;

        public void RefreshState(int skillId, Action<CampSkillInfo> onClick)
        {
            _onClick = onClick;
            gameObject.name = "SkillItem" + skillId;
            GetComponent<Button>().onClick.AddListener(OnClickSkill);
            _skillInfo = Singleton<CampSkillModel>.Ins.campSkillInfos.Find(a => a.ID == skillId);
            if (_skillInfo == null)
            {
                LockState.SetActive(true);
                SkillIcon.gameObject.SetActive(false);
                SkillName.text = "";
                SkillLv.text = "";
                UsedTag.SetActive(false);
                return;
            }
            LockState.SetActive(false);
            SkillIcon.gameObject.SetActive(true);
            SkillIcon.sprite = ResLoad.GetSprite("ItemIconAtlas", "campskill" + skillId.ToString());
            SkillIcon.SetNativeSize();
            SkillName.text = Trunk.ConfigMgr.CampSkillData.CampSkillDic[skillId].skillName;
            RefreshLv();
        }

        public void RefreshLv()
        {
            SkillLv.text = string.Format("LV.{0}", _skillInfo.Lv);
            UsedTag.SetActive(_skillInfo.used);
        }

        public void OnClickSkill()
        {
            if (_skillInfo != null)
            {
                _onClick?.Invoke(_skillInfo);
            }
        }
    }
}
