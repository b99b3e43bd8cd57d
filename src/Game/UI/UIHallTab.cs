/*
 * One tab page of the hall (chapters, shop, cards, hero, camp), switched by its CardTab: Enter shows
 * the page, Exit hides it; the pages override both to fill and release their content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.UI
{
    public class UIHallTab : MonoBehaviour
    {
        public Image UIGroupBack;

        public virtual void Enter()
        {
            gameObject.SetActive(true);
        }

        public virtual void Exit()
        {
            gameObject.SetActive(false);
        }
    }
}
