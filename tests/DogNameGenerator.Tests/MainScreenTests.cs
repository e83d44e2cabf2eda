/*
 * These tests cover the main activity and the services it starts. They check the bottom navigation
 * and pager, the back key with the favourites add panel, the offline popup, and how the consent
 * status sets the Npa and IsConsentGranted settings. They also check banner failure logging, the
 * settings entries, and how logging is routed to the console and Crashlytics. Screen output is
 * read from Device.Screen, whose last line is the most recent toast, dialog, toolbar title or
 * intent.
 */
using Android;
using AndroidX.ViewPager.Widget;
using DogNameGenerator.Droid.Views;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using Firebase.Crashlytics;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Networking;
using MvvmCross;
using Xamarin.Google.UserMesssagingPlatform;
using Xunit;
using Resource = DogNameGenerator.Droid.Resource;

namespace DogNameGenerator.Tests;

public class MainScreenTests
{
    [Fact]
    public void BottomNavigationSelectsEachPageWithItsTitle()
    {
        TestApp.Start();
        var main = TestApp.Main;
        var pager = main.FindViewById<ViewPager>(Resource.Id.viewpager);

        // The fragment order fixes the pager index of each page, which the table below relies on.
        Assert.Equal([typeof(GeneratorFragment), typeof(ListFragment), typeof(FavoriteFragment), typeof(SettingsFragment)],
            main.SupportFragmentManager.Fragments.Select(f => f.GetType()));
        (int Item, int Page, string Title)[] pages =
        [
            (Resource.Id.action_female, 1, "A - Z"),
            (Resource.Id.action_unisex, 2, TestApp.Text(LanguageKey.MainActivity_NavigationItem_Favorite)),
            (Resource.Id.action_settings, 3, TestApp.Text(LanguageKey.MainActivity_NavigationItem_Settings)),
            (Resource.Id.action_male, 0, TestApp.Text(LanguageKey.MainActivity_Title)),
        ];
        // Items are visited in an order where each selection moves to a different page, ending on
        // the male item at page 0. The list title is the literal "A - Z", while the others come
        // from translations.
        foreach (var (item, page, title) in pages)
        {
            main.bottomNavigation.SelectedItemId = item;
            Assert.Equal(page, pager.CurrentItem);
            Assert.Equal($"toolbar: {title}", Device.Screen.Last());
        }
    }

    [Fact]
    public void BackTwiceExitsButFirstClosesTheAddPanel()
    {
        TestApp.Start();
        var main = TestApp.Main;
        var favorites = TestApp.Page<FavoriteFragment>().ViewModel;

        // With the add panel open, the first back press only closes it, the second shows the exit
        // hint, and the third finishes main, leaving no activities.
        favorites.AddCommand.Execute();
        main.OnBackPressed();
        Assert.False(favorites.IsAddOrEditPanelVisible);
        Assert.Same(main, Device.Current);

        main.OnBackPressed();
        Assert.Equal("toast: Press back again to exit", Device.Screen.Last());
        Assert.Same(main, Device.Current);
        main.OnBackPressed();
        Assert.Empty(Device.Activities);
    }

    [Fact]
    public void OfflineStartShowsTheConnectionPopup()
    {
        // With no network at start, a dialog shows the translated connection title and text with
        // an OK button.
        TestApp.Start(network: NetworkAccess.None);

        Assert.True(TestApp.Shown($"dialog: {TestApp.Text(LanguageKey.ConnectionErrorTitle)} | {TestApp.Text(LanguageKey.ConnectionErrorText)} | OK"));
    }

    [Fact]
    public void ConsentFormSetsPersonalisedAdsOnlyOnceConsentIsObtained()
    {
        // When consent is required, the form is shown and dismissed. Npa stays "1" while
        // IsConsentGranted becomes true.
        TestApp.Start(consentStatus: ConsentInformation.ConsentStatusRequired);

        Assert.True(TestApp.Shown("consent form: shown and dismissed"));
        Assert.Equal("1", SettingsService.Npa);
        Assert.True(SettingsService.IsConsentGranted);

        // Start wipes the database and settings again, so this "0" comes from the obtained status
        // alone.
        TestApp.Start(consentStatus: ConsentInformation.ConsentStatusObtained);
        Assert.Equal("0", SettingsService.Npa);
    }

    [Fact]
    public void ConsentNotRequiredKeepsNonPersonalisedAds()
    {
        TestApp.Start();

        Assert.False(TestApp.Shown("consent form: shown and dismissed"));
        Assert.Equal("1", SettingsService.Npa);
        Assert.False(SettingsService.IsConsentGranted);
    }

    [Fact]
    public void FailedBannerLoadIsLogged()
    {
        TestApp.Start();

        // The list is read under a lock on itself, as Device.Screen is in TestApp.
        lock (FirebaseCrashlytics.Instance.Exceptions)
            Assert.Contains(FirebaseCrashlytics.Instance.Exceptions, e => e.Message == "BannerAdListener.OnAdFailedToLoad: No ad to show.");
    }

    [Fact]
    public async Task SettingsOpenPolicyShowVersionAndMailUs()
    {
        TestApp.Start();
        var settings = TestApp.Page<SettingsFragment>().ViewModel;

        // The entry order fixes the indexes used below: 1 is About, 2 is Contact and 0 is the
        // privacy policy.
        Assert.Equal([Setting.PrivacyPolicy, Setting.About, Setting.Contact], settings.Settings.Select(s => s.Setting));
        await settings.SelectSettingCommand.ExecuteAsync(settings.Settings[1]);
        Assert.Equal($"dialog: {TestApp.Text(LanguageKey.SettingsVersionPopupTitle)} | {TestApp.Text(LanguageKey.SettingsVersionPopupText)}: 2.4.0 | OK", Device.Screen.Last());
        await settings.SelectSettingCommand.ExecuteAsync(settings.Settings[2]);
        // Contact sends a SENDTO mailto intent with the recipient and subject as extras.
        Assert.Equal("intent: android.intent.action.SENDTO mailto: android.intent.extra.EMAIL=support@dognames.example android.intent.extra.SUBJECT=DOG NAME GENERATOR", Device.Screen.Last());
        await settings.SelectSettingCommand.ExecuteAsync(settings.Settings[0]);
        Assert.IsType<BrowserActivity>(Device.Current);
    }

    [Fact]
    public void LogMessagesReachConsoleAndCrashlyticsFromDebugUp()
    {
        TestApp.Start();
        var logger = Mvx.IoCProvider.Resolve<ILoggerFactory>().CreateLogger("Test");
        // Console output is redirected to capture the logger's console lines, and the finally
        // block restores it even if logging throws.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            logger.LogTrace("trace {Id}", 7);
            logger.LogDebug("debug {Id}", 7);
            logger.LogError(new InvalidOperationException("broken 7"), "error {Id}", 7);
        }
        finally
        {
            Console.SetOut(console);
        }

        // Trace is filtered out, while debug and above reach both outputs. Crashlytics lines carry
        // a level prefix, and the logged exception appears as the InnerException of the one
        // Crashlytics records.
        Assert.DoesNotContain("trace 7", output.ToString());
        Assert.Contains("debug 7", output.ToString());
        Assert.Contains("broken 7", output.ToString());
        var crashlytics = FirebaseCrashlytics.Instance;
        lock (crashlytics.Logs)
        {
            Assert.DoesNotContain(crashlytics.Logs, l => l.Contains("trace 7"));
            Assert.Contains("DEBUG: debug 7", crashlytics.Logs);
            Assert.Contains("ERROR: error 7", crashlytics.Logs);
        }
        lock (crashlytics.Exceptions)
            Assert.Contains(crashlytics.Exceptions, e => e.InnerException?.Message == "broken 7");
    }
}
