/*
 * Loads and shows a single interstitial ad held in static state, so every instance sees the same
 * ad and flags. FetchAd starts a load unless an ad is held or a load is in flight.
 * ShowAdIfAvailable shows the held ad, or otherwise triggers a fetch for next time.
 */
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Interstitial;
using Android.Widget;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using Serilog;

namespace DogNameGenerator.Droid.Common
{
    public class InterstitialAdManager : BaseAdManager
    {
        private const string TAG = nameof(InterstitialAdManager);

        public static bool IsShowingAd { get; set; }
        public static InterstitialAd InterstitialAd { get; set; }
        public static bool IsAdAvailable => InterstitialAd != null;
        public static bool IsAdLoading { get; set; }


        public InterstitialAdManager(MainApplication mainApplication) : base(mainApplication)
        {
        }


        public void FetchAd()
        {
            // This skips when an ad is held or a load is pending. IsAdLoading is never reset in
            // this class, so a later fetch depends on it being cleared by other code.
            if (IsAdAvailable || IsAdLoading)
                return;

            IsAdLoading = true;

            // Begin loading your interstitial.
            InterstitialAd.Load(Microsoft.Maui.ApplicationModel.Platform.CurrentActivity, "ca-app-pub-0000000000000000/0000000000",
                GetAdRequest(), new MyInterstitialAdLoadCallback());
        }


        public bool ShowAdIfAvailable(FullScreenContentCallback callback)
        {
            _logger.LogTrace($"{nameof(InterstitialAdManager)}.{nameof(ShowAdIfAvailable)}");

            if (!IsShowingAd && IsAdAvailable)
            {
                _logger.LogInformation($"{nameof(InterstitialAdManager)}.Will show ad.");

                // The caller's callback is attached before Show so it receives the ad's
                // full-screen events.
                InterstitialAd.FullScreenContentCallback = callback;
                InterstitialAd.Show(currentActivity);
                return true;
            }
            else
            {
                _logger.LogInformation($"{nameof(InterstitialAdManager)}.Can not show ad.");

                // Try to pre-load another ad for the future...
                FetchAd();
                // False tells the caller that no ad was shown, so it has to continue on its own.
                return false;
            }
        }
    }
}
