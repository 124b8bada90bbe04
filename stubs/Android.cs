// Stand-in for the parts of Android that the game's activity calls. Android cannot be had here:
// these types keep only the members the code uses and do on a desktop what the phone does.
using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Marks an activity; the one with MainLauncher is the one the launcher starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
    }

    public class Activity
    {
        private readonly Window window = new Window();
        private readonly AssetManager assets = new AssetManager();

        public ScreenOrientation RequestedOrientation { get; set; }

        public Window Window
        {
            get { return window; }
        }

        public AssetManager Assets
        {
            get { return assets; }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// What the launcher does to start the activity.
        /// </summary>
        internal void Launch()
        {
            OnCreate(null);
        }

        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            return true;
        }

        /// <summary>
        /// A view intent is handed to the browser, which here is a line on standard output.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            if (intent.Action == Intent.ActionView)
                Console.WriteLine("VIEW {0}", intent.Data);
        }
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; private set; }

        public Android.Net.Uri Data { get; private set; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Landscape = 0
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The application's assets are the files beside the program.
    /// </summary>
    public sealed class AssetManager
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, fileName));
        }
    }
}

namespace Android.Views
{
    public enum WindowFeatures
    {
        NoTitle = 1
    }

    public enum WindowManagerFlags
    {
        Fullscreen = 0x400
    }

    public sealed class Window
    {
        /// <summary>
        /// Nothing to do here: the game asks MonoGame for a full-screen window itself.
        /// </summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
        }
    }
}

namespace Android.Net
{
    public sealed class Uri
    {
        private readonly string uriString;

        private Uri(string uriString)
        {
            this.uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return uriString;
        }
    }
}
