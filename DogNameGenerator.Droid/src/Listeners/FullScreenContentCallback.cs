/*
 * Listens to a full-screen interstitial ad and keeps the static state in InterstitialAdManager in
 * step. Showing sets IsShowingAd and stores the current UTC time as the last display date in
 * settings; dismissal drops the held ad and clears the flag. Whether the ad is dismissed or fails
 * to show, the command passed in is executed so the app can carry on.
 */
using Android.Gms.Ads;
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using Android.Gms.Ads.Interstitial;
using MvvmCross.Commands;
using DogNameGenerator.Droid.Common;
using DogNameGenerator.Service;

namespace DogNameGenerator.Droid.Listeners;

public class FullScreenContentCallback : global::Android.Gms.Ads.FullScreenContentCallback
{
    private const string TAG = "FullScreenContentCallback";

    readonly ILogger _logger;
    private readonly IMvxCommand _command;

    public FullScreenContentCallback(IMvxCommand command)
    {
        var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
        _command = command;
    }

    public override void OnAdDismissedFullScreenContent()
    {
        base.OnAdDismissedFullScreenContent();
        _logger.LogInformation(TAG + ".OnAdDismissedFullScreenContent");

        // The ad and flag are cleared before the command runs, so code triggered by the command
        // sees no ad showing.
        InterstitialAdManager.InterstitialAd = null;
        InterstitialAdManager.IsShowingAd = false;

        _command.Execute();
    }

    public override void OnAdFailedToShowFullScreenContent(AdError adError)
    {
        base.OnAdFailedToShowFullScreenContent(adError);

        var exc = new Exception(TAG + ".OnAdFailedToShowFullScreenContent: " + adError.Message);
        _logger.LogError(exc, "");

        _command.Execute();
    }

    public override void OnAdShowedFullScreenContent()
    {
        base.OnAdShowedFullScreenContent();
        _logger.LogInformation(TAG + ".OnAdShowedFullScreenContent");

        InterstitialAdManager.IsShowingAd = true;
        SettingsService.LastInterstitialDisplayDate = DateTime.UtcNow;
    }
}
