// Stand-in for the Oculus utilities (the Gear VR headset and its gamepad, a device): the clock
// levels the scripts set, and the touchpad's swipes, buttons and stick, whose state the player sets.
using System;
using System.Collections.Generic;

public static class OVRPlugin
{
    public static int cpuLevel;
    public static int gpuLevel;
}

public static class OVRTouchpad
{
    public enum TouchEvent
    {
        Left,
        Right,
        Up,
        Down
    }

    public class TouchArgs : EventArgs
    {
        public TouchEvent TouchType;
    }

    public static event EventHandler TouchHandler;

    // A swipe on the headset's touchpad.
    public static void Swipe(TouchEvent touchType)
    {
        EventHandler handler = TouchHandler;
        if (handler != null) handler(null, new TouchArgs { TouchType = touchType });
    }

    internal static void Reset()
    {
        TouchHandler = null;
    }
}

public static class OVRGamepadController
{
    public enum Button
    {
        A,
        B,
        X,
        Y
    }

    public enum Axis
    {
        LeftYAxis
    }

    static readonly HashSet<Button> s_held = new HashSet<Button>();
    static readonly Dictionary<Axis, float> s_axes = new Dictionary<Axis, float>();

    // True while the button is held.
    public static bool GPC_GetButtonDown(Button button)
    {
        return s_held.Contains(button);
    }

    public static float GPC_GetAxis(Axis axis)
    {
        float value;
        s_axes.TryGetValue(axis, out value);
        return value;
    }

    public static void SetButton(Button button, bool held)
    {
        if (held) s_held.Add(button);
        else s_held.Remove(button);
    }

    public static void SetAxis(Axis axis, float value)
    {
        s_axes[axis] = value;
    }

    internal static void Reset()
    {
        s_held.Clear();
        s_axes.Clear();
    }
}
