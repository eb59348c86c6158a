// Stand-in for Unity's touch input (Input.touches, Touch, TouchPhase): the touches on the screen
// this frame, set by the host.
namespace UnityEngine
{
    /// <summary>
    /// Unity also has Stationary, Ended and Canceled phases.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static Touch[] current = new Touch[0];

        // Stand-in hook (not Unity API): the host sets the touches that are on the screen now.
        public static void SetTouches(params Touch[] touches)
        {
            current = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        public static Touch[] touches => (Touch[])current.Clone();

        public static int touchCount => current.Length;

        public static Touch GetTouch(int index) => current[index];
    }
}
