/*
 * Shows one fight-slot card. Refresh takes a CardInfo and swaps the pooled Spine model under this
 * transform for one matching the card's Solider. When the slot is empty (null info), it returns
 * the model to the pool and shows addTag instead. Model is held here between calls, so a new model
 * is fetched only after the old one goes back to the pool.
 */
using Game.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class FightCardContent : MonoBehaviour
    {
        public int           PotIndex;
        public GameObject    addTag;
        public Button        RoleBtn;
        public Image         RoleImg;
        
        public CardInfo      Info { get; private set; }
        public GameObject    Model { get; private set; }

        public void Refresh(CardInfo info)
        {
            Info = info;

            if (Info != null)
            {
                if (Model != null)
                {
                    Trunk.PoolMgr.PutObj(Model);
                }
                Model = Trunk.PoolMgr.GetObj($"Card_{info.Card.Solider}");
                // Scale is relative to a 1440-pixel-high screen, e.g. a 720-pixel screen gives
                // 0.5.
                var resolution = Screen.height / 1440f;
                Model.transform.localScale = Vector3.one*resolution;
                Model.transform.SetParent(transform);
                Model.transform.localPosition = Vector3.zero;
                EffectTool.UIPlaySpine(Model, "role_idle2", true);
                addTag.SetActive(false);
            }
            else
            {
                addTag.SetActive(true);
                if (Model != null)
                {
                    Trunk.PoolMgr.PutObj(Model);
                    Model = null;
                }
            }
        }
    }
}
