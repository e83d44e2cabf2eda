/*
 * Android entry point that wires MvvmCross to Setup and the core App. It starts icon fonts,
 * dialogs and Mobile Ads, creates two ad managers shared through static properties, and sets the
 * content language from the device locale.
 */
using System;
using Acr.UserDialogs;
using Android.App;
using Android.Gms.Ads;
using Android.Gms.Ads.Initialization;
using Android.Runtime;
using DogNameGenerator.Droid.Common;
using DogNameGenerator.Service;
using Java.Util;
using MvvmCross.Platforms.Android.Views;
using JoanZapata.XamarinIconify;
using JoanZapata.XamarinIconify.Fonts;

namespace DogNameGenerator.Droid;

[Application]
public class MainApplication : MvxAndroidApplication<Setup, Core.App>, IOnInitializationCompleteListener
{
    public static AppOpenAdManager AppOpenAdManager { get; set; }
    public static InterstitialAdManager InterstitialAdManager { get; set; }


    public MainApplication()
    {
    }

    public MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
    {
    }


    public override void OnCreate()
    {
        base.OnCreate();
        
        Iconify.With(new FontAwesomeModule())
            .With(new MaterialModule());

        UserDialogs.Init(this);

        // The application itself is passed as the listener, so OnInitializationComplete receives
        // the result.
        MobileAds.Initialize(this, this);

        AppOpenAdManager = new AppOpenAdManager(this);
        InterstitialAdManager = new InterstitialAdManager(this);

        // Only a language code starting with "pl" selects Polish, and every other locale, such as
        // "de", falls back to "en".
        SettingsService.CountryCode = Locale.Default.Language.StartsWith("pl") ? "pl" : "en";
    }

    public void OnInitializationComplete(IInitializationStatus p0)
    {
    }

}
