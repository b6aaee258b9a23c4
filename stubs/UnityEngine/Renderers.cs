// Stand-in for Unity's renderers, particle systems, Animator and TextMesh: plain holders of their state
// (nothing is drawn); not Unity's code.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        /// <summary>True once this renderer has its own copy of the material (Unity copies on first .material read).</summary>
        [NonSerialized] bool ownMaterial;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public Material sharedMaterial
        {
            get => m_Material;
            set { m_Material = value; ownMaterial = false; }
        }

        public Material material
        {
            get
            {
                if (!ownMaterial && !(m_Material is null))
                {
                    m_Material = Object.Instantiate(m_Material);
                    ownMaterial = true;
                }
                return m_Material;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public float widthMultiplier { get; set; } = 1f;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>Drops the trail drawn so far (nothing is drawn here).</summary>
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Animator : Behaviour
    {
        /// <summary>No animation runs here; the call is accepted.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
