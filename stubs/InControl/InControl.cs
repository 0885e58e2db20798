/*
 * Small working replacement for the InControl add-on: the active device is made from the input
 * profiles found in the loaded assemblies (the project's LormezaInputProfile) and reads the
 * engine's Input through their key mappings once a frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public enum InputControlType { None, LeftStickX, LeftStickY, Action1, Action2, Action3, Action4 }

    public class InputControlSource
    {
        internal Func<float> read;
        public float GetValue() { return read(); }
    }

    public class InputControlMapping
    {
        public string Handle;
        public InputControlType Target;
        public InputControlSource Source;
    }

    public class UnityInputDeviceProfile
    {
        public string Name, Meta;
        public string[] SupportedPlatforms;
        public float LowerDeadZone = 0.2f, UpperDeadZone = 1f, Sensitivity = 1f;
        public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
        public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

        protected static InputControlSource KeyCodeButton(params KeyCode[] keys)
        {
            return new InputControlSource { read = () => Array.Exists(keys, Input.GetKey) ? 1f : 0f };
        }
        protected static InputControlSource KeyCodeAxis(KeyCode negative, KeyCode positive)
        {
            return new InputControlSource { read = () => (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f) };
        }
    }

    public class OneAxisInputControl
    {
        public float Value { get; private set; }
        public bool IsPressed { get; private set; }
        public bool WasPressed { get; private set; }
        internal void Update(float value, float threshold)
        {
            bool pressed = Mathf.Abs(value) >= threshold && value != 0f;
            WasPressed = pressed && !IsPressed;
            IsPressed = pressed;
            Value = value;
        }
    }
    public class InputControl : OneAxisInputControl { }

    public class TwoAxisInputControl
    {
        public readonly OneAxisInputControl Left = new OneAxisInputControl(), Right = new OneAxisInputControl(),
            Up = new OneAxisInputControl(), Down = new OneAxisInputControl();
        public float X { get; private set; }
        public float Y { get; private set; }
        internal void Update(float x, float y)
        {
            X = x; Y = y;
            Left.Update(System.Math.Max(-x, 0f), 0.5f); Right.Update(System.Math.Max(x, 0f), 0.5f);
            Up.Update(System.Math.Max(y, 0f), 0.5f); Down.Update(System.Math.Max(-y, 0f), 0.5f);
        }
    }

    public class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice(new UnityInputDeviceProfile { Name = "None" });
        readonly UnityInputDeviceProfile profile;
        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
        public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();

        public InputDevice(UnityInputDeviceProfile profile) { this.profile = profile; }
        public string Name { get { return profile.Name; } }
        public InputControl GetControl(InputControlType type)
        {
            InputControl c;
            if (!controls.TryGetValue(type, out c)) controls[type] = c = new InputControl();
            return c;
        }
        public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
        public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }

        internal void Update()
        {
            Dictionary<InputControlType, float> values = new Dictionary<InputControlType, float>();
            foreach (InputControlMapping m in profile.ButtonMappings) take(values, m.Target, m.Source.GetValue());
            foreach (InputControlMapping m in profile.AnalogMappings)
            {
                float v = m.Source.GetValue() * profile.Sensitivity;
                take(values, m.Target, Mathf.Abs(v) < profile.LowerDeadZone ? 0f : Mathf.Clamp(v, -profile.UpperDeadZone, profile.UpperDeadZone));
            }
            foreach (InputControlType t in Enum.GetValues(typeof(InputControlType)))
            {
                float v; values.TryGetValue(t, out v);
                GetControl(t).Update(v, 0.5f);
            }
            Direction.Update(GetControl(InputControlType.LeftStickX).Value, GetControl(InputControlType.LeftStickY).Value);
        }
        static void take(Dictionary<InputControlType, float> values, InputControlType t, float v)
        {
            float old;
            if (!values.TryGetValue(t, out old) || Mathf.Abs(v) > Mathf.Abs(old)) values[t] = v;
        }
    }

    public static class InputManager
    {
        static InputDevice active;
        public static InputDevice ActiveDevice
        {
            get
            {
                if (active == null)
                {
                    active = InputDevice.Null;
                    foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                        foreach (Type t in asm.GetTypes())
                            if (t.IsSubclassOf(typeof(UnityInputDeviceProfile)) && !t.IsAbstract && active == InputDevice.Null)
                                active = new InputDevice((UnityInputDeviceProfile)Activator.CreateInstance(t));
                    active.Update();
                    EngineHost.earlyUpdate += active.Update;
                }
                return active;
            }
        }
    }
}
