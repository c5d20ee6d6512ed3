// A stand-in for Android: the host's part of starting an app, which creates its main launcher activity and calls OnCreate.
using System;
using System.Linq;
using System.Reflection;

namespace Android.App
{
    public static class ActivityLauncher
    {
        public static void LaunchMainActivity()
        {
            var main = Assembly.GetEntryAssembly().GetTypes().Single(type => {
                var activity = (ActivityAttribute)Attribute.GetCustomAttribute(type, typeof(ActivityAttribute));
                return activity != null && activity.MainLauncher;
            });
            ((Activity)Activator.CreateInstance(main)).OnCreate(null);
        }
    }
}
