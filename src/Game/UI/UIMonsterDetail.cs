/*
 * Shows a monster's name and description from config and enables that monster's child under cont.
 * Closing runs the caller's callback after the panel closes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIMonsterDetail : UIPanelBase
    {
        private Monster monster;
        private Param _param;
        
        public Text Name;
        public Text Desc;

        public Transform cont;
        public class Param : UIParam
        {
            public int monsterId;
            public System.Action callBack;

            public Param(int monsterId,System.Action callBack)
            {
                this.monsterId = monsterId;
                this.callBack = callBack;
            }
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            _param = param as Param;
            monster = Trunk.ConfigMgr.MonsterData.MonsterDic[_param.monsterId];
            Name.text = monster.Name;
            Desc.text = monster.Desc;
            
            // Children are laid out from monster id 6001 up, so id 6003 enables child 2; ids below
            // 6001 or past the last child fall outside the range.
            cont.transform.GetChild(_param.monsterId - 6001).gameObject.SetActive(true);
        }
        
        public void OnClickCancel()
        {
            Trunk.PanelMgr.Close<UIMonsterDetail>();
            // Runs after Close, so the callback sees this panel already closed.
            _param.callBack?.Invoke();
        }
    }
}
