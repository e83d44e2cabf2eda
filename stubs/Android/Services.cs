// Stand-ins for the services that the app calls on the phone: Google Mobile Ads (no ad ever loads), the
// AppLovin, Vungle and AdMob mediation names, UMP consent (a status a test may set; the form is dismissed at
// once), Play Core app update (no update), Firebase Crashlytics (keeps what it is given), Iconify, MAUI
// Essentials' Platform and Connectivity, Serilog.Sinks.Xamarin's AndroidLog() and CheeseBind.
using System.Reflection;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Serilog;
using Serilog.Configuration;

namespace Android.Gms.Ads
{
    public class AdError(int code, string message) : Java.Lang.Object
    {
        public string Message { get; } = message;
    }

    public class LoadAdError(int code, string message) : AdError(code, message)
    {
        internal static LoadAdError NoFill => new(3, "No ad to show.");
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddNetworkExtrasBundle(Java.Lang.Class adapterClass, Bundle networkExtras) => this;
            public AdRequest Build() => new();
        }
    }

    public class AdSize(int width, int height)
    {
        /// <summary>
        /// The height is fixed at 50 for any width, while the Mobile Ads SDK works out an adaptive
        /// height from the device's screen.
        /// </summary>
        public static AdSize GetCurrentOrientationAnchoredAdaptiveBannerAdSize(Context context, int width) => new(width, 50);
    }

    public class AdListener : Java.Lang.Object
    {
        public virtual void OnAdClicked() { }
        public virtual void OnAdLoaded() { }
        public virtual void OnAdFailedToLoad(LoadAdError error) { }
    }

    public class AdView(Context context) : ViewGroup
    {
        public string AdUnitId { get; set; }
        public AdSize AdSize { get; set; }
        public AdListener AdListener { get; set; }

        /// <summary>
        /// Every request fails at once with no fill, while the Mobile Ads SDK loads an ad and calls
        /// the listener later.
        /// </summary>
        public void LoadAd(AdRequest request) => AdListener?.OnAdFailedToLoad(LoadAdError.NoFill);
    }

    public class FullScreenContentCallback : Java.Lang.Object
    {
        public virtual void OnAdDismissedFullScreenContent() { }
        public virtual void OnAdFailedToShowFullScreenContent(AdError error) { }
        public virtual void OnAdShowedFullScreenContent() { }
    }

    public static class MobileAds
    {
        /// <summary>
        /// The listener is called at once with a null status, while the SDK calls it later with the
        /// status of each adapter.
        /// </summary>
        public static void Initialize(Context context, Initialization.IOnInitializationCompleteListener listener) =>
            listener.OnInitializationComplete(null);
    }
}

namespace Android.Gms.Ads.Initialization
{
    public interface IInitializationStatus;

    public interface IOnInitializationCompleteListener
    {
        void OnInitializationComplete(IInitializationStatus p0);
    }
}

namespace Android.Gms.Ads.AppOpen
{
    public class AppOpenAd : Java.Lang.Object
    {
        public FullScreenContentCallback FullScreenContentCallback { get; set; }

        /// <summary>
        /// Loading fails at once with no fill, so no app open ad is ever made; the interstitial
        /// Load below does the same.
        /// </summary>
        public static void Load(Context context, string adUnitId, AdRequest request, AppOpenAdLoadCallback loadCallback) =>
            loadCallback.OnAdFailedToLoad(LoadAdError.NoFill);

        public void Show(Activity activity) { }

        public abstract class AppOpenAdLoadCallback : Java.Lang.Object
        {
            public virtual void OnAdFailedToLoad(LoadAdError loadAdError) { }
        }
    }
}

namespace Android.Gms.Ads.Interstitial
{
    public class InterstitialAd : Java.Lang.Object
    {
        public FullScreenContentCallback FullScreenContentCallback { get; set; }

        public static void Load(Context context, string adUnitId, AdRequest request, InterstitialAdLoadCallback loadCallback) =>
            loadCallback.OnAdFailedToLoad(LoadAdError.NoFill);

        public void Show(Activity activity) { }
    }

    public abstract class InterstitialAdLoadCallback : Java.Lang.Object
    {
        public virtual void OnAdFailedToLoad(LoadAdError loadAdError) { }
    }
}

namespace Com.Applovin.Sdk
{
    public static class AppLovinPrivacySettings
    {
        public static void SetHasUserConsent(bool hasUserConsent, Context context) { }
    }
}

namespace Com.Applovin.Mediation.Adapters
{
    public class AppLovinMediationAdapter;
}

namespace Com.Vungle.Warren
{
    public static class Vungle
    {
        public enum Consent { OptedIn, OptedOut }

        public static void UpdateConsentStatus(Consent status, string consentMessageVersion) { }
    }
}

namespace Com.Google.Ads.Mediation.Vungle
{
    public class VungleMediationAdapter;
}

namespace Google.Ads.Mediation.Admob
{
    public class AdMobAdapter;
}

namespace Xamarin.Google.UserMesssagingPlatform
{
    public class FormError(string message)
    {
        public string Message { get; } = message;
    }

    public class ConsentRequestParameters
    {
        public class Builder
        {
            public Builder SetTagForUnderAgeOfConsent(bool underAge) => this;
            public ConsentRequestParameters Build() => new();
        }
    }

    public interface IConsentInformation
    {
        int ConsentStatus { get; }
        void RequestConsentInfoUpdate(Activity activity, ConsentRequestParameters parameters,
            IConsentInformationOnConsentInfoUpdateSuccessListener onSuccess, IConsentInformationOnConsentInfoUpdateFailureListener onFailure);
    }

    public class ConsentInformation : IConsentInformation
    {
        public const int ConsentStatusUnknown = 0, ConsentStatusNotRequired = 1, ConsentStatusRequired = 2, ConsentStatusObtained = 3;

        /// <summary>
        /// The status starts as not required and stays so unless a test sets it, while the UMP SDK
        /// starts unknown until an update is requested.
        /// </summary>
        public int ConsentStatus { get; set; } = ConsentStatusNotRequired;

        /// <summary>
        /// Success is reported at once and the failure listener is never called.
        /// </summary>
        public void RequestConsentInfoUpdate(Activity activity, ConsentRequestParameters parameters,
            IConsentInformationOnConsentInfoUpdateSuccessListener onSuccess, IConsentInformationOnConsentInfoUpdateFailureListener onFailure) =>
            onSuccess.OnConsentInfoUpdateSuccess();
    }

    public interface IConsentForm
    {
        void Show(Activity activity, IConsentFormOnConsentFormDismissedListener onDismissed);
    }

    public interface IConsentInformationOnConsentInfoUpdateSuccessListener
    {
        void OnConsentInfoUpdateSuccess();
    }

    public interface IConsentInformationOnConsentInfoUpdateFailureListener
    {
        void OnConsentInfoUpdateFailure(FormError error);
    }

    public interface IOnConsentFormLoadSuccessListener
    {
        void OnConsentFormLoadSuccess(IConsentForm form);
    }

    public interface IOnConsentFormLoadFailureListener
    {
        void OnConsentFormLoadFailure(FormError error);
    }

    public interface IConsentFormOnConsentFormDismissedListener
    {
        void OnConsentFormDismissed(FormError error);
    }

    public static class UserMessagingPlatform
    {
        private static readonly ConsentInformation Information = new();

        public static IConsentInformation GetConsentInformation(Context context) => Information;

        public static void LoadConsentForm(Context context, IOnConsentFormLoadSuccessListener onSuccess, IOnConsentFormLoadFailureListener onFailure) =>
            onSuccess.OnConsentFormLoadSuccess(new ConsentForm());

        private class ConsentForm : IConsentForm
        {
            public void Show(Activity activity, IConsentFormOnConsentFormDismissedListener onDismissed)
            {
                Device.Show("consent form: shown and dismissed");
                onDismissed.OnConsentFormDismissed(null);
            }
        }
    }
}

namespace Xamarin.Google.Android.Play.Core.Tasks
{
    public class Task(Java.Lang.Object result) : Java.Lang.Object
    {
        /// <summary>
        /// The listener is called at once while it is being added, while a Play Core task calls its
        /// listeners later; failure listeners are never called.
        /// </summary>
        public Task AddOnSuccessListener(IOnSuccessListener listener)
        {
            listener.OnSuccess(result);
            return this;
        }

        public Task AddOnFailureListener(IOnFailureListener listener) => this;
    }

    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener
    {
        void OnFailure(Java.Lang.Exception e);
    }
}

namespace Xamarin.Google.Android.Play.Core.AppUpdate
{
    public static class UpdateAvailability
    {
        public const int UpdateNotAvailable = 1, UpdateAvailable = 2;
    }

    public static class AppUpdateType
    {
        public const int Immediate = 1;
    }

    public class AppUpdateInfo : Java.Lang.Object
    {
        public int UpdateAvailability() => AppUpdate.UpdateAvailability.UpdateNotAvailable;
        public bool IsUpdateTypeAllowed(int appUpdateType) => false;
    }

    public interface IAppUpdateManager
    {
        Tasks.Task AppUpdateInfo { get; }
        bool StartUpdateFlowForResult(AppUpdateInfo appUpdateInfo, int appUpdateType, Activity activity, int requestCode);
    }

    public static class AppUpdateManagerFactory
    {
        public static IAppUpdateManager Create(Context context) => new AppUpdateManager();

        private class AppUpdateManager : IAppUpdateManager
        {
            public Tasks.Task AppUpdateInfo => new(new AppUpdateInfo());
            public bool StartUpdateFlowForResult(AppUpdateInfo appUpdateInfo, int appUpdateType, Activity activity, int requestCode) => false;
        }
    }
}

namespace Firebase.Crashlytics
{
    public class FirebaseCrashlytics
    {
        public static FirebaseCrashlytics Instance { get; } = new();

        public List<string> Logs { get; } = [];
        public List<Java.Lang.Throwable> Exceptions { get; } = [];

        public void Log(string message)
        {
            lock (Logs)
                Logs.Add(message);
        }

        public void RecordException(Java.Lang.Throwable throwable)
        {
            lock (Exceptions)
                Exceptions.Add(throwable);
        }
    }
}

namespace JoanZapata.XamarinIconify
{
    public interface IIconFontDescriptor;

    public static class Iconify
    {
        public static IconifyInitializer With(IIconFontDescriptor descriptor) => new IconifyInitializer().With(descriptor);

        public class IconifyInitializer
        {
            /// <summary>
            /// The descriptor is ignored and no font is registered, unlike Iconify, which registers
            /// the font's icons.
            /// </summary>
            public IconifyInitializer With(IIconFontDescriptor descriptor) => this;
        }
    }
}

namespace JoanZapata.XamarinIconify.Fonts
{
    public class FontAwesomeModule : IIconFontDescriptor;

    public class MaterialModule : IIconFontDescriptor;
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }

        /// <summary>
        /// Only the given activity is stored; MAUI Essentials instead tracks the current activity
        /// through lifecycle callbacks as activities change.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle) => CurrentActivity = activity;
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        /// <summary>
        /// The value is settable and stays Internet unless set, while MAUI Essentials reads the
        /// device's actual network state and offers no setter.
        /// </summary>
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }
}

namespace Serilog.Sinks.Xamarin
{
    public static class LoggerConfigurationXamarinExtensions
    {
        /// <summary>
        /// Events go to the console instead of the Android log.
        /// </summary>
        public static LoggerConfiguration AndroidLog(this LoggerSinkConfiguration sinkConfiguration) => sinkConfiguration.Console();
    }
}

namespace CheeseBind
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BindViewAttribute(int id) : Attribute
    {
        public int Id { get; } = id;
    }

    public static class Cheeseknife
    {
        public static void Bind(Activity activity) => Bind(activity, (id, type) => activity.FindViewById(id, type));

        public static void Bind(object target, View view) => Bind(target, view.FindViewById);

        public static void Reset(object target) => Fields(target).ToList().ForEach(f => f.SetValue(target, null));

        private static void Bind(object target, Func<int, Type, View> find) =>
            Fields(target).ToList().ForEach(f => f.SetValue(target, find(f.GetCustomAttribute<BindViewAttribute>().Id, f.FieldType)));

        private static IEnumerable<FieldInfo> Fields(object target) =>
            target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(BindViewAttribute)));
    }
}
