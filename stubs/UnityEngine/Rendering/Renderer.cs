// Stand-in for Unity's renderers: Renderer and its kinds (SpriteRenderer, MeshRenderer, LineRenderer,
// TrailRenderer) and MeshFilter. Nothing is drawn: they keep the data the game sets on them.
using System;

namespace UnityEngine
{
    // A Component, not a Behaviour, in Unity: it has its own enabled flag.
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        // Unity's `material` is this renderer's own instance, made on first use.
        [NonSerialized] private Material m_Material;
        public Material material => m_Material ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            m_Positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        // No trail points are kept, so there is nothing to clear.
        public void Clear() { }
    }
}
