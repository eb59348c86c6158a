// Stand-in for Unity's TextMesh: 3D text in the world (a Component drawn by the MeshRenderer beside it).
namespace UnityEngine
{
    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }
}
