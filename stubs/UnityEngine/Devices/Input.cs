// Stand-in for the Unity engine: Input (buttons, axes and keys set by the host) and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift, LeftShift
    }

    /// <summary>
    /// The input devices. The host sets buttons, axes and keys; the game reads them. An axis and a button of
    /// the same name stand in for each other: GetAxis gives 1 while the button is held, GetButton is true
    /// while the axis is not 0. Down and up edges last from the change until the end of that frame.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> buttonsDown = new HashSet<string>();
        private static readonly HashSet<string> buttonsUp = new HashSet<string>();
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        // ---- host side ----

        public static void SetButton(string name, bool held)
        {
            bool before = GetButton(name);
            buttons[name] = held;
            Edge(name, before);
        }

        public static void SetAxis(string name, float value)
        {
            bool before = GetButton(name);
            axes[name] = value;
            Edge(name, before);
        }

        public static void SetKey(KeyCode key, bool held)
        {
            bool before = keys.Contains(key);
            if (held) keys.Add(key); else keys.Remove(key);
            if (held && !before) keysDown.Add(key);
            if (!held && before) keysUp.Add(key);
        }

        private static void Edge(string name, bool before)
        {
            bool now = GetButton(name);
            if (now && !before) buttonsDown.Add(name);
            if (!now && before) buttonsUp.Add(name);
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            buttonsUp.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void ResetState()
        {
            buttons.Clear();
            axes.Clear();
            keys.Clear();
            EndFrame();
        }

        // ---- game side ----

        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float value) && value != 0f) return value;
            return buttons.TryGetValue(axisName, out bool held) && held ? 1f : 0f;
        }

        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static bool GetButton(string buttonName)
        {
            if (buttons.TryGetValue(buttonName, out bool held) && held) return true;
            return axes.TryGetValue(buttonName, out float value) && value != 0f;
        }

        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }

        public static bool GetButtonUp(string buttonName) { return buttonsUp.Contains(buttonName); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static bool GetKeyDown(string name) { return keysDown.Contains(KeyFromName(name)); }

        /// <summary>Unity's key names ("r", "1", "up", "left shift", "space") to a KeyCode, ignoring case.</summary>
        private static KeyCode KeyFromName(string name)
        {
            string n = name.Replace(" ", "").ToLowerInvariant();
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (n == "enter") n = "return";
            if (n.Length > 0 && !char.IsDigit(n[0]) && Enum.TryParse(n, true, out KeyCode key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }
}
