/*
 * Reacts to a banner ad view's load events. A successful load makes the banner visible. A failed
 * load is logged, and if the device has internet access at that moment, one reload is scheduled
 * after a 60-second wait on a background task, with the reload posted back to the activity's UI
 * thread.
 */
using Android.Gms.Ads;
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using System.Threading.Tasks;
using DogNameGenerator.Droid.Common;
using Android.App;

namespace DogNameGenerator.Droid.Listeners;

public class BannerAdListener : AdListener
{
    private readonly ILogger _logger;
    private readonly AdView _banner;
    private readonly Activity _context;
    private readonly string TAG = nameof(BannerAdListener);

    public BannerAdListener(AdView banner, Activity context)
    {
        var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
        _banner = banner;
        _context = context;
    }

    public override void OnAdClicked()
    {
        base.OnAdClicked();
        _logger.LogInformation(TAG + ".OnAdClicked");
    }

    public override void OnAdLoaded()
    {
        base.OnAdLoaded();
        _logger.LogInformation(TAG + ".OnAdLoaded");

        // Visibility is only set when it differs, so an already visible banner is left alone on
        // later loads.
        if (_banner.Visibility != Android.Views.ViewStates.Visible)
        {
            _banner.Visibility = Android.Views.ViewStates.Visible;
        }
    }

    public override void OnAdFailedToLoad(LoadAdError loadAdError)
    {
        base.OnAdFailedToLoad(loadAdError);

        var exc = new Exception(TAG + ".OnAdFailedToLoad: " + loadAdError.Message);
        _logger.LogError(exc, "");

        // The wait runs off the UI thread so it does not block it; any exception inside is
        // swallowed, and no retry is scheduled while offline.
        Task.Run(async () =>
        {
            try
            {
                if (Microsoft.Maui.Networking.Connectivity.NetworkAccess == Microsoft.Maui.Networking.NetworkAccess.Internet)
                {
                    await Task.Delay(TimeSpan.FromSeconds(60));

                    // LoadAd goes through RunOnUiThread because the banner view belongs to the
                    // activity's UI thread.
                    _context.RunOnUiThread(() =>
                    {
                        _banner.LoadAd(BaseAdManager.GetAdRequest());
                    });
                }
            }
            catch { }
        });
    }
}
