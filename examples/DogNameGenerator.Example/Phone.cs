// Starts the app as the Android system would, and no more: it makes the app's files folder, creates
// MainApplication and calls OnCreate, launches the activity marked MainLauncher, lets the flow settle
// and prints what is on screen.
using System.Reflection;
using Android;
using Android.App;
using DogNameGenerator.Droid;
using DogNameGenerator.Droid.Views;

namespace DogNameGenerator.Example;

public static class Phone
{
    public const string FilesFolder = "/data/user/0/com.quateria.dognamegenerator/files";

    public static void Start()
    {
        Directory.CreateDirectory(FilesFolder);
        new MainApplication().OnCreate();
        Device.Launch(typeof(MainApplication).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
        Settle();
    }

    // Waits while the start screen is shown or the screen still changes.
    public static void Settle()
    {
        for (int i = 0, seen = -1; i < 100 && (Device.Current is UpdateActivity || seen != Device.Screen.Count); i++)
        {
            seen = Device.Screen.Count;
            Thread.Sleep(200);
        }
    }

    public static void Main()
    {
        Start();
        Console.WriteLine($"On screen: {Device.Current?.GetType().Name}");
    }
}
