/*
 * Sits on a ScrollRect and tells its owner when a drag begins and ends.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.UI
{
    public class ScrollUtil : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        public Action OnBeginDragCallBack;
        public Action OnEndDragCallBack;

        public void OnBeginDrag(PointerEventData eventData)
        {
            OnBeginDragCallBack?.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            OnEndDragCallBack?.Invoke();
        }
    }
}
