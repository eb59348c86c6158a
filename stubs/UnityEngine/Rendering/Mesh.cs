// Stand-in for Unity's Mesh and Material: plain data, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        // Made by a Renderer for its own `material`.
        internal Material() { }

        public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;
    }
}
