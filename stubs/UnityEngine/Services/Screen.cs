// Stand-in for Unity's Screen: the screen's size in pixels, 1280x720.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
    }
}
