/*
 * Starts by launching the entry assembly's main launcher activity.
 */
namespace Ouya_Test
{
    public static class Program
    {
        static void Main()
        {
            Android.App.ActivityLauncher.LaunchMainActivity();
        }
    }
}
