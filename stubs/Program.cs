// Stand-in for the host's part of Android: the launcher finds the activity marked MainLauncher,
// creates it and starts it. Nothing else creates the game.
using System;
using System.Linq;
using System.Reflection;
using Android.App;

public static class Program
{
    public static void Main()
    {
        Type launcher = typeof(Program).Assembly.GetTypes()
            .Single(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        ((Activity)Activator.CreateInstance(launcher)).Launch();
    }
}
