// Stand-in for CN Controls (CnControls): on-screen joystick and buttons, fed by the host.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        private static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0f;
        }

        public static bool GetButton(string name)
        {
            bool down;
            return buttons.TryGetValue(name, out down) && down;
        }

        public static bool GetButtonDown(string name)
        {
            int frame;
            return GetButton(name) && downFrame.TryGetValue(name, out frame) && frame == Time.frameCount;
        }

        // Host hook: the joystick's value on an axis.
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }

        // Host hook: a press counts as "down" on the next frame, which EngineHost.Frame starts.
        public static void SetButton(string name, bool pressed)
        {
            if (pressed && !GetButton(name))
            {
                downFrame[name] = Time.frameCount + 1;
            }
            buttons[name] = pressed;
        }

        // Host hook: releases every button and centres every axis.
        public static void Reset()
        {
            axes.Clear();
            buttons.Clear();
            downFrame.Clear();
        }
    }

    public class SensitiveJoystick : MonoBehaviour
    {
        public Color normalColor = Color.white;
    }
}
