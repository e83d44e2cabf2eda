/*
 * Start resets everything a run leaves behind: the database file, the settings file, culture,
 * network, consent status and the privacy flag. It then launches through Phone.Start. Every other
 * member except Names reaches through Device.Current cast to MainActivity, so call them only once
 * Start has reached main. Count and Shown lock Device.Screen while scanning it.
 */
using System.Globalization;
using Android;
using Android.Content;
using Android.Views;
using Android.Widget;
using DogNameGenerator.Droid.Views;
using DogNameGenerator.Model;
using DogNameGenerator.DataAccess;
using DogNameGenerator.Droid.Services;
using DogNameGenerator.Example;
using DogNameGenerator.Service;
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using SQLite;
using Xamarin.Google.UserMesssagingPlatform;
using Xunit;

namespace DogNameGenerator.Tests;

// Starts the app as the example does, for a new user unless told otherwise.
public static class TestApp
{
    public static DataModel Names(string language) => JsonConvert.DeserializeObject<DataModel>(DataLoader.GetData(language));

    public static MainActivity Main => (MainActivity)Device.Current;

    public static void Start(bool privacyConfirmed = true, string culture = "en-US", NetworkAccess network = NetworkAccess.Internet,
        int consentStatus = ConsentInformation.ConsentStatusNotRequired)
    {
        Directory.CreateDirectory(Phone.FilesFolder);
        // DatabaseService is created only to learn the file path. The pool is reset before the
        // delete so that no pooled connection keeps using the old file.
        var database = new DatabaseService().Connection.DatabasePath;
        SQLiteAsyncConnection.ResetPool();
        File.Delete(database);
        File.Delete(Path.Combine(AppContext.BaseDirectory, "settings.json"));
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        Connectivity.NetworkAccess = network;
        ((ConsentInformation)UserMessagingPlatform.GetConsentInformation(null)).ConsentStatus = consentStatus;
        // Every setting is in place before Phone.Start, which launches the app with them.
        SettingsService.IsPrivacyConfirmed = privacyConfirmed;
        Phone.Start();
    }

    /// <summary>
    /// Single throws if no fragment, or more than one, of the type is attached.
    /// </summary>
    public static T Page<T>() where T : BaseFragment => Main.SupportFragmentManager.Fragments.OfType<T>().Single();

    public static string Text(LanguageKey key) => Main.ViewModel.GetTranslation(key);

    public static void Touch(BaseFragment page, int viewId)
    {
        var view = page.View.FindViewById<ImageView>(viewId);
        // A down event followed by an up event forms a tap on the image view.
        view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down));
        view.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up));
    }

    public static bool SelectMenuItem(int itemId) => Main.OnOptionsItemSelected(Main.OptionsMenu.FindItem(itemId));

    public static string Clipboard => ((ClipboardManager)Main.GetSystemService(Context.ClipboardService)).PrimaryClip.GetItemAt(0).Text;

    public static int Count(string line)
    {
        lock (Device.Screen)
            return Device.Screen.Count(l => l == line);
    }

    public static void WaitFor(Func<bool> condition)
    {
        // Polls up to 100 times, 50 ms apart, for about 5 seconds. The final Assert turns a
        // condition that never holds into a test failure.
        for (var i = 0; i < 100 && !condition(); i++)
            Thread.Sleep(50);
        Assert.True(condition());
    }

    public static bool Shown(string line)
    {
        lock (Device.Screen)
            return Device.Screen.Contains(line);
    }
}
