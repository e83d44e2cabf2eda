/*
 * Receives the result of an app-open ad load started by AppOpenAdManager. A loaded ad is stored in
 * the manager's static property, where every show request looks for it; a failure is logged as an
 * exception carrying the SDK message. Each outcome also raises the matching optional handler.
 */
using Android.Gms.Ads;
using Android.Gms.Ads.AppOpen;
using Android.Gms.Ads.Hack;
using Microsoft.Extensions.Logging;
using MvvmCross;
using EventHandler = System.EventHandler;

namespace DogNameGenerator.Droid.Common;

public class MyAppOpenAdLoadCallback : FixedAppOpenAdLoadCallback
{
    private readonly ILogger _logger;

    public EventHandler? OnAdLoadedEvent { get; set; }
    public EventHandler? OnAdFailedToLoadEvent { get; set; }

    private readonly string TAG = "MyAppOpenAdLoadCallback";

    /// <summary>
    /// Used for background loads, where no handler waits for the outcome.
    /// </summary>
    public MyAppOpenAdLoadCallback()
    {
        var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
    }
    
    public MyAppOpenAdLoadCallback(EventHandler? onAdLoadedEvent, EventHandler? onAdFailedToLoadEvent)
    {
        var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
        
        OnAdLoadedEvent = onAdLoadedEvent;
        OnAdFailedToLoadEvent = onAdFailedToLoadEvent;    
    }

    public override void OnAdLoaded(AppOpenAd appOpenAd)
    {
        base.OnAdLoaded(appOpenAd);

        _logger.LogInformation($"{TAG}.{nameof(OnAdLoaded)}");

        // Stored before the handler is raised, so a handler that calls ShowAdIfAvailable finds the
        // ad available.
        AppOpenAdManager.AppOpenAd = appOpenAd;

        OnAdLoadedEvent?.Invoke(this, System.EventArgs.Empty);
    }

    public override void OnAdFailedToLoad(LoadAdError loadAdError)
    {
        base.OnAdFailedToLoad(loadAdError);

        var ex = new Exception($"{TAG}.{nameof(OnAdFailedToLoad)}: {loadAdError.Message}");
        _logger.LogError(ex,"");

        OnAdFailedToLoadEvent?.Invoke(this, System.EventArgs.Empty);
    }
}
