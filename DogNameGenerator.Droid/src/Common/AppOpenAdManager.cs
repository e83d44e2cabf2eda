/*
 * Loads, caches and shows one app-open ad shared by the whole process through the static AppOpenAd
 * property, which MyAppOpenAdLoadCallback fills when a load succeeds. The constructor subscribes
 * to the process lifecycle, so OnStart runs each time the app comes to the foreground and tries to
 * show that ad. A show request that finds no ad, or finds one already on screen, starts a new load
 * for next time.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.AppOpen;
using AndroidX.Lifecycle;
using DogNameGenerator.Droid.Listeners;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;

namespace DogNameGenerator.Droid.Common;

public class AppOpenAdManager : BaseAdManager, ILifecycleObserver
{
    private const string TAG = "AppOpenManager";

    public static bool IsShowingAd { get; set; }
    public static AppOpenAd? AppOpenAd { get; set; }

    public bool IsAdAvailable => AppOpenAd != null;

    public AppOpenAdManager(MainApplication mainApplication) : base(mainApplication)
    {
        ProcessLifecycleOwner.Get().Lifecycle.AddObserver(this);
    }

    /// <summary>
    /// Returns false with no load and no handler raised when an ad is already cached, so the caller
    /// must continue on its own; true means a load started and one of the two handlers will be
    /// raised later by the callback.
    /// </summary>
    public bool FetchAdUpdateView(EventHandler? onAdLoadedEvent, EventHandler? onAdFailedToLoadEvent)
    {
        _logger.LogTrace($"{TAG}.{nameof(FetchAdUpdateView)}");

        if (IsAdAvailable)
        {
            return false;
        }

        AppOpenAd.Load(_mainApplication, "ca-app-pub-0000000000000000/0000000000", GetAdRequest(), new MyAppOpenAdLoadCallback(onAdLoadedEvent, onAdFailedToLoadEvent));

        return true;
    }

    public void FetchAd()
    {
        _logger.LogTrace($"{TAG}.{nameof(FetchAd)}");

        if (IsAdAvailable)
        {
            return;
        }

        AppOpenAd.Load(_mainApplication, "ca-app-pub-0000000000000000/0000000000", GetAdRequest(), new MyAppOpenAdLoadCallback());
    }

    public bool ShowAdIfAvailable(EventHandler? continueEvent = null)
    {
        _logger.LogTrace($"{TAG}.{nameof(ShowAdIfAvailable)}");

        if (!IsShowingAd && IsAdAvailable)
        {
            _logger.LogInformation($"{TAG}.Will show ad.");

            if (continueEvent != null)
            {
                AppOpenAd!.FullScreenContentCallback = new FullScreenOpenAppContentCallback(this, continueEvent);
            }
            else
            {
                AppOpenAd!.FullScreenContentCallback = new FullScreenOpenAppContentCallback(this);
            }

            AppOpenAd.Show(currentActivity);

            return true;
        }

        _logger.LogInformation($"{TAG}.Can not show ad.");

        FetchAd();

        return false;
    }

    [Java.Interop.Export]
    [Lifecycle.Event.OnStart]
    public void OnStart()
    {
        _logger.LogTrace($"{TAG}.{nameof(OnStart)}");

        // Skips the ad within two minutes of the last interstitial: one shown 90 seconds ago gives
        // a time still 30 seconds ahead, so nothing is shown; after two minutes or more the ad is
        // offered.
        if (SettingsService.LastInterstitialDisplayDate.AddMinutes(2) <= DateTime.UtcNow)
        {
            ShowAdIfAvailable();
        }
    }
}
