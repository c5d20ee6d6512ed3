// A stand-in for Android: the intent names that an activity's filter answers.
namespace Android.Content
{
    public class Intent
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
    }
}
