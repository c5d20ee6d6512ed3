// A stand-in for Android: Android.Content.PM's values that an activity declares.
using System;

namespace Android.Content.PM
{
    public enum LaunchMode
    {
        SingleInstance = 3
    }

    public enum ScreenOrientation
    {
        SensorLandscape = 6
    }

    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 0x10,
        KeyboardHidden = 0x20,
        Orientation = 0x80
    }
}
