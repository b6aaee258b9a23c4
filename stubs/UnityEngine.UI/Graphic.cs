// Stand-in for Unity's UnityEngine.UI Graphic, MaskableGraphic, Image and Text: holders of what they show
// (nothing is drawn); not Unity's code.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        static Material defaultMaterial;

        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;

        public Color color
        {
            get => m_Color;
            set => m_Color = value;
        }

        /// <summary>The material set on this graphic, else the one default UI material all graphics share.</summary>
        public Material material
        {
            get
            {
                if (m_Material) return m_Material;
                if (!defaultMaterial) defaultMaterial = new Material { name = "Default UI Material" };
                return defaultMaterial;
            }
            set => m_Material = value;
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get => m_Sprite;
            set => m_Sprite = value;
        }

        /// <summary>How much of the image shows, 0 to 1.</summary>
        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }

        /// <summary>Sizes the RectTransform to the sprite's size in pixels.</summary>
        public void SetNativeSize()
        {
            if (m_Sprite && transform is RectTransform rt)
                rt.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get => m_Text;
            set => m_Text = value ?? "";
        }
    }
}
