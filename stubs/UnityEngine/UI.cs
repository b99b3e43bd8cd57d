/*
 * Stand-in for Unity's uGUI (UnityEngine.UI), UnityEngine.Events and UnityEngine.EventSystems.
 * The widgets are behaviours that hold their values (text, sprite, fill, colour, interactable,
 * scroll position); layout and drawing are no-ops. UnityEvent calls its listeners in order.
 * EventSystem.current is made on demand and never reports the pointer over UI.
 */
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem instance;

        /// <summary>The live event system; one is made on an "EventSystem" object if there is none.</summary>
        public static EventSystem current
        {
            get
            {
                if (instance == null)
                    instance = new GameObject("EventSystem").AddComponent<EventSystem>();
                return instance;
            }
        }

        /// <summary>No pointer is ever down on the stand-in screen.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }

    /// <summary>The argument type of the drag handlers; no drag ever happens here.</summary>
    public class PointerEventData
    {
    }

    /// <summary>Never called: the stand-in screen is never dragged.</summary>
    public interface IBeginDragHandler
    {
    }

    /// <summary>Never called: the stand-in screen is never dragged.</summary>
    public interface IEndDragHandler
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget = true;

        /// <summary>Sizes follow the sprite in Unity; nothing is laid out here.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class Toggle : Selectable
    {
    }

    public class ScrollRect : UIBehaviour
    {
        /// <summary>1 is the top, 0 the bottom.</summary>
        public float verticalNormalizedPosition = 1f;
    }
}
