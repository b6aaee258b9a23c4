// Stand-in for Unity's asset types Sprite, Texture, Texture2D, Material and AudioClip: blank placeholders that
// carry a name (nothing is drawn or played); not Unity's code.
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; } = 100;
        public virtual int height { get; } = 100;
    }

    public class Texture2D : Texture { }

    /// <summary>A 100x100 pixel image at 100 pixels per unit: 1x1 world units, pivot in the middle.</summary>
    public class Sprite : Object
    {
        Texture2D m_Texture;

        public Texture2D texture
        {
            get
            {
                if (m_Texture is null) m_Texture = new Texture2D { name = name };
                return m_Texture;
            }
        }

        public Rect rect => new Rect(texture.width, texture.height);

        public Bounds bounds => new Bounds(new Vector3(rect.width / 100f, rect.height / 100f, 0f));
    }

    public class Material : Object
    {
        const string MainTex = "_MainTex";

        // Replaced, never changed in place, so a copy of this material keeps its own offsets.
        ImmutableDictionary<string, Vector2> m_Offsets = ImmutableDictionary<string, Vector2>.Empty;

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset(MainTex);
            set => SetTextureOffset(MainTex, value);
        }

        public Vector2 GetTextureOffset(string name) => m_Offsets.TryGetValue(name, out var offset) ? offset : Vector2.zero;

        public void SetTextureOffset(string name, Vector2 value) => m_Offsets = m_Offsets.SetItem(name, value);
    }

    public class AudioClip : Object { }
}
