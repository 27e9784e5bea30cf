// Stand-in for the Unity engine's input (Input, KeyCode, Touch): no device is read; tests set the mouse position, keys,
// mouse buttons and touches, and a key or button set down counts as pressed "this frame" in the frame it is seen.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Home = 278, End = 279, F1 = 282,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public partial struct Touch { }

    public static partial class Input
    {
        static readonly Dictionary<int, (bool down, int frame)> keys = new Dictionary<int, (bool, int)>();
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;
        static int SeenFrame => EngineLoop.InFrame ? Time.frameCount : Time.frameCount + 1;
        // Sets a key (or mouse button, as KeyCode.Mouse0 + n) down or up.
        public static void SetKey(KeyCode key, bool down) { if (GetKey(key) != down) keys[(int)key] = (down, SeenFrame); }
        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static bool GetKey(KeyCode key) => keys.TryGetValue((int)key, out var k) && k.down;
        public static bool GetKeyDown(KeyCode key) => keys.TryGetValue((int)key, out var k) && k.down && k.frame == Time.frameCount;
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    }
}
