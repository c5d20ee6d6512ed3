// A stand-in for Android: Android.App.Activity, as far as the Ouya launcher calls it.
using Microsoft.Xna.Framework;

namespace Android.App
{
    public class Activity
    {
        public GameWindow ContentView { get; private set; }

        protected internal virtual void OnCreate(Android.OS.Bundle bundle)
        {
        }

        /// <summary>Shows the view as the activity's content: the game's window, titled with the activity's label.</summary>
        public void SetContentView(GameWindow view)
        {
            ContentView = view;
            var activity = (ActivityAttribute)global::System.Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute));
            if (activity != null && activity.Label != null) {
                view.Title = activity.Label;
            }
        }
    }
}
