// Stand-in for the Unity engine (not Unity): the UI components, pointer events and UnityEvent.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Arranges nothing in this stub, unlike Unity's GridLayoutGroup, which sizes and places its
    /// children in a grid.
    /// </summary>
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Unity's Button also ignores clicks from any pointer button but the left one; this
            // stub invokes onClick for every click.
            if (interactable && isActiveAndEnabled)
                onClick.Invoke();
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth, preferredHeight;
    }

    public class LayoutGroup : MonoBehaviour { }

    public class GridLayoutGroup : LayoutGroup { }

    /// <summary>Lays its active children out in a line, spacing apart, at the end of each frame.</summary>
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Defaults to 100 here, where Unity's default is 0; Layout places active children by their
        /// index alone and ignores child sizes and padding, which Unity's layout groups take into
        /// account.
        /// </summary>
        public float spacing = 100;

        internal void Layout(Vector3 step)
        {
            int index = 0;
            for (int i = 0; i < transform.childCount; i++)
                if (transform.GetChild(i).gameObject.activeSelf)
                    transform.GetChild(i).localPosition = step * (spacing * index++);
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        /// <summary>
        /// Always null in this stub, unlike Unity, which gives the camera of the press raycast.
        /// </summary>
        public Camera pressEventCamera { get { return null; } }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>A listener saved with the scene: a method of an object, called by name.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { _listeners.Add(call); }

        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
                if (call.target)
                    Host.FindMethod(call.target.GetType(), call.methodName).Invoke(call.target, null);
            foreach (UnityAction call in _listeners.ToArray())
                call();
        }
    }
}
