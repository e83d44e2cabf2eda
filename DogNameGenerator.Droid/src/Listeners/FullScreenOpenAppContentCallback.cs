/*
 * Full-screen callback for app-open ads that mirrors their state into AppOpenAdManager's static
 * AppOpenAd and IsShowingAd. Showing sets the flag and records the time in the same
 * LastInterstitialDisplayDate setting that interstitials use. Dismissal clears the ad and flag,
 * asks the manager to fetch another ad, then raises ContinueEvent; a failure to show is logged and
 * raises ContinueEvent without fetching.
 */
using Android.Gms.Ads;
using System;
using Microsoft.Extensions.Logging;
using DogNameGenerator.Droid.Common;
using MvvmCross;
using DogNameGenerator.Service;

namespace DogNameGenerator.Droid.Listeners;

public class FullScreenOpenAppContentCallback : global::Android.Gms.Ads.FullScreenContentCallback
{
    /// <summary>
    /// Optional: both places that raise it use ?.Invoke, so a callback built with the one-argument
    /// constructor simply skips the continuation.
    /// </summary>
    public EventHandler ContinueEvent { get; set; }
    readonly ILogger _logger;
    private readonly AppOpenAdManager _appOpenManager;
    private readonly string TAG = nameof(FullScreenOpenAppContentCallback);

    public FullScreenOpenAppContentCallback(AppOpenAdManager appOpenManager)
    {
        var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
        _appOpenManager = appOpenManager;
    }

    public FullScreenOpenAppContentCallback(AppOpenAdManager appOpenManager, EventHandler continueEvent) : this(appOpenManager)
    {
        ContinueEvent = continueEvent;
    }

    public override void OnAdDismissedFullScreenContent()
    {
        base.OnAdDismissedFullScreenContent();
        _logger.LogInformation(TAG + ".OnAdDismissedFullScreenContent");

        AppOpenAdManager.AppOpenAd = null;
        AppOpenAdManager.IsShowingAd = false;
       
        // The next fetch is started after the static state is cleared and before the app is told
        // to continue.
        _appOpenManager.FetchAd();
        ContinueEvent?.Invoke(this, EventArgs.Empty);
    }

    public override void OnAdFailedToShowFullScreenContent(AdError adError)
    {
        base.OnAdFailedToShowFullScreenContent(adError);

        var exc = new Exception(TAG + ".OnAdFailedToShowFullScreenContent: " + adError.Message);
        _logger.LogError(exc, "");

        ContinueEvent?.Invoke(this, EventArgs.Empty);
    }

    public override void OnAdShowedFullScreenContent()
    {
        base.OnAdShowedFullScreenContent();
        _logger.LogInformation(TAG + ".OnAdShowedFullScreenContent");

        SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow;
        AppOpenAdManager.IsShowingAd = true;
    }
}
