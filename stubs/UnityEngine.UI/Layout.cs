// Stand-in for Unity's UnityEngine.UI layout groups and Mask: holders of their settings (no layout is
// computed, nothing is clipped); not Unity's code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] float m_Spacing;

        /// <summary>Space between the children.</summary>
        public float spacing
        {
            get => m_Spacing;
            set => m_Spacing = value;
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup { }

    public class Mask : UIBehaviour { }
}
