// Stand-in for Unity's UnityEngine.UI Selectable, Button, InputField and Slider: holders of their state; a
// Button's click is onClick.Invoke(); not Unity's code.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        /// <summary>The target graphic as an Image: the Graphic on this object.</summary>
        public Image image
        {
            get
            {
                if (!m_TargetGraphic) m_TargetGraphic = GetComponent<Graphic>();
                return m_TargetGraphic as Image;
            }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;

        public float value
        {
            get => m_Value;
        }
    }
}
