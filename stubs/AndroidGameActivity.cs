// Stand-in for MonoGame for Android's activity and its static Game.Activity. The game runs on
// MonoGame DesktopGL here; setting the game's window as the content view puts the touch screen
// stand-in in front of it.
using System.Reflection;
using Android.App;
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Activity
    {
        public void SetContentView(GameWindow window)
        {
            var game = (Game)typeof(Game).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            game.Components.Add(new TouchScreen(game));
        }
    }
}

/// <summary>
/// Game.Activity: the activity that hosts the game.
/// </summary>
public static class GameActivityExtensions
{
    private static AndroidGameActivity activity;

    extension(Game)
    {
        public static AndroidGameActivity Activity
        {
            get { return activity; }
            set { activity = value; }
        }
    }
}
