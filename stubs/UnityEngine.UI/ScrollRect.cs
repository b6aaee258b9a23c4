// Stand-in for Unity's UnityEngine.UI ScrollRect: holds its content and its value-changed event (nothing
// scrolls here); not Unity's code.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get => m_Content;
            set => m_Content = value;
        }

        public ScrollRectEvent onValueChanged
        {
            get => m_OnValueChanged;
        }
    }
}
