// A stand-in for MonoGame-for-Android: the activity a game runs in, and the static Game.Activity that holds it.
using Android.App;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Activity
    {
    }

    public static class GameActivityExtensions
    {
        private static Activity _activity;

        extension(Game)
        {
            public static Activity Activity
            {
                get { return _activity; }
                set { _activity = value; }
            }
        }
    }
}
