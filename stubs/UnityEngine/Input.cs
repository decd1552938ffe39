// Stand-in for Unity's Input, Touch, KeyCode, Screen and Time: the start sets the pointer and keys
// frame by frame through Engine; the screen is a 1080 x 1920 phone; time advances a fixed step a frame.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouseHeld;
        public static Vector3 mousePosition => Engine.mousePosition;
        public static Touch[] touches => new Touch[0];
        public static bool GetKeyDown(KeyCode key) => key == Engine.keyDown;
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase { Began, Ended, Canceled }

    public enum KeyCode { None, Escape }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float time => Engine.frameCount * deltaTime;
    }
}
