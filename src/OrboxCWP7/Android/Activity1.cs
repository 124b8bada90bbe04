/*
 * Android entry activity that sets up a fullscreen landscape window, stores itself in the game
 * framework and runs the game. It also opens web links on behalf of the menu screens.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Microsoft.Xna.Framework;

namespace OrboxCWP7.Android
{
    [Activity (Label = "Orbox C", MainLauncher = true, Icon = "@drawable/icon")]
    public class Activity1 : AndroidGameActivity
    {
        private int count = 1;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestedOrientation = ScreenOrientation.Landscape;
            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            // This must be set before the game is built, because the map importer and the main
            // menu reach assets and links through Game.Activity.
            Game.Activity = this;
            var g = new OrboxGame.OrboxGame();
            SetContentView(g.Window);
            g.Run();
        }

        public void ToUrl(string url)
        {
            global::Android.Net.Uri uri = global::Android.Net.Uri.Parse(url);
            Intent intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }
    }
}
