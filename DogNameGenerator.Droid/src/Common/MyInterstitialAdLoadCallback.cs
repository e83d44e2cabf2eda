/*
 * Receives the result of an interstitial load and writes it into InterstitialAdManager's static
 * state. Success stores the ad; both success and failure clear IsAdLoading, so the flag does not
 * stay set once a load has finished.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.Hack;
using Android.Gms.Ads.Interstitial;
using Microsoft.Extensions.Logging;
using MvvmCross;
using EventHandler = System.EventHandler;

namespace DogNameGenerator.Droid.Common;

public class MyInterstitialAdLoadCallback : FixedInterstitialAdLoadCallback
{
    private readonly ILogger _logger;

    private readonly string TAG = "MyInterstitialAdLoadCallback";

    public MyInterstitialAdLoadCallback()
    {
        var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
    }
    
    public override void OnAdLoaded(InterstitialAd interstitialAd)
    {
        base.OnAdLoaded(interstitialAd);

        _logger.LogInformation($"{TAG}.{nameof(OnAdLoaded)}");

        // The ad is stored before IsAdLoading is cleared, so code that sees the flag false after a
        // success also sees the ad.
        InterstitialAdManager.InterstitialAd = interstitialAd;
        InterstitialAdManager.IsAdLoading = false;
    }

    public override void OnAdFailedToLoad(LoadAdError loadAdError)
    {
        base.OnAdFailedToLoad(loadAdError);

        var ex = new Exception($"{TAG}.{nameof(OnAdFailedToLoad)}: {loadAdError.Message}");
        _logger.LogError(ex,"");
        
        InterstitialAdManager.IsAdLoading = false;
    }
}
