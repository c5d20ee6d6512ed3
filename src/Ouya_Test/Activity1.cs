/*
 * Android launcher activity that hosts the game: it sets the static Game.Activity, creates a
 * Game1, uses that game's window as its content view and runs it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Microsoft.Xna.Framework;

namespace Ouya_Test
{
    /// <summary>
    /// Landscape only and single instance. It is listed under the launcher and an Ouya game
    /// category. Orientation and keyboard changes are handled without restarting the activity.
    /// </summary>
    [Activity(Label = "The Vestibule"
    		, MainLauncher = true
    		, Icon = "@drawable/icon"
    		, Theme = "@style/Theme.Splash"
    		, AlwaysRetainTaskState = true
    		, LaunchMode = LaunchMode.SingleInstance
    		, ScreenOrientation = ScreenOrientation.SensorLandscape
    		, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Keyboard)]
    [IntentFilter(new[] { Android.Content.Intent.ActionMain }, Categories = new string[] { Android.Content.Intent.CategoryLauncher, "tv.ouya.intent.category.GAME" })]
    public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
    {
    	protected override void OnCreate(Android.OS.Bundle bundle)
    	{
    		base.OnCreate(bundle);
    		
    		// The activity is assigned before Game1 is constructed.
    		Microsoft.Xna.Framework.Game.Activity = this;
            var game = new GuiTest.Game1();
            SetContentView(game.Window);
            game.Run();
	    }
    }
}
