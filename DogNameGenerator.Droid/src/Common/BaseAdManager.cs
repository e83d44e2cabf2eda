/*
 * Base for the ad managers: it tracks the activity currently in front, which showing an ad needs,
 * and builds the ad request that carries the user's consent choice. The constructor registers the
 * instance for activity lifecycle callbacks, so tracking starts as soon as it is built;
 * ILoggerFactory must already be registered in the MvvmCross container.
 */
using Android.App;
using Android.Gms.Ads;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using Java.Lang;
using Application = Android.App.Application;
using Object = Java.Lang.Object;

namespace DogNameGenerator.Droid.Common;

public class BaseAdManager : Object, Application.IActivityLifecycleCallbacks
{
    protected readonly ILogger _logger;
    
    protected MainApplication _mainApplication;
    
    protected Activity? currentActivity;
    
    public BaseAdManager(MainApplication mainApplication)
    {
        var loggerFactory = MvvmCross.Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
        
        _mainApplication = mainApplication;
        _mainApplication.RegisterActivityLifecycleCallbacks(this);
    }
    
    public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
    {
    }

    public void OnActivityPaused(Activity activity)
    {
    }

    public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
    {
    }

    public void OnActivityStopped(Activity activity)
    {
    }

    /// <summary>
    /// Clears the reference only when the destroyed activity is the tracked one, so an older
    /// activity finishing after a newer one has started does not erase the newer one.
    /// </summary>
    public void OnActivityDestroyed(Activity activity)
    {
        if (currentActivity == activity)
            currentActivity = null;
    }

    public void OnActivityResumed(Activity activity)
    {
        currentActivity = activity;
    }

    public void OnActivityStarted(Activity activity)
    {
        currentActivity = activity;
    }

    public static AdRequest GetAdRequest()
    {
        var bundle = new Android.OS.Bundle();
        // Every adapter receives this same bundle; consent is also pushed to AppLovin and Vungle
        // on each call, and it is given only when Npa is "0".
        bundle.PutString("npa", SettingsService.Npa);

        Com.Applovin.Sdk.AppLovinPrivacySettings.SetHasUserConsent(SettingsService.Npa == "0", Android.App.Application.Context);
        Com.Vungle.Warren.Vungle.UpdateConsentStatus(SettingsService.Npa == "0" ? Com.Vungle.Warren.Vungle.Consent.OptedIn : Com.Vungle.Warren.Vungle.Consent.OptedOut, "1.0.0");

        return new AdRequest.Builder()
            .AddNetworkExtrasBundle(Class.FromType(typeof(Google.Ads.Mediation.Admob.AdMobAdapter)), bundle)
            .AddNetworkExtrasBundle(Class.FromType(typeof(Com.Applovin.Mediation.Adapters.AppLovinMediationAdapter)), bundle)
            .AddNetworkExtrasBundle(Class.FromType(typeof(Com.Google.Ads.Mediation.Vungle.VungleMediationAdapter)), bundle)
            .Build();
    }
}
