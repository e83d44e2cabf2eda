/*
 * Lets a managed subclass receive the Java onAdLoaded callback of an app-open ad load. The
 * Register attribute ties the Java method to OnAdLoaded through GetOnAdLoadedHandler, whose JNI
 * delegate unwraps the native handles and calls the override.
 */
using System;
using Android.Gms.Ads.AppOpen;
using Android.Runtime;
using Java.Interop;


namespace Android.Gms.Ads.Hack
{
    // https://github.com/googlesamples/mobileads-samples/issues/313#issuecomment-1067638108
    public abstract class FixedAppOpenAdLoadCallback : AppOpenAd.AppOpenAdLoadCallback
    {
        [Register("onAdLoaded", "(Lcom/google/android/gms/ads/appopen/AppOpenAd;)V", "GetOnAdLoadedHandler")]
        public virtual void OnAdLoaded(AppOpenAd appOpenAd)
        { }

        static Delegate? cb_onAdLoaded;
        /// <summary>
        /// Builds the JNI delegate once and caches it in cb_onAdLoaded, so later lookups reuse the
        /// same wrapper.
        /// </summary>
        static Delegate GetOnAdLoadedHandler()
        {
            if (cb_onAdLoaded == null)
                cb_onAdLoaded = JNINativeWrapper.CreateDelegate((Action<System.IntPtr, System.IntPtr, System.IntPtr>)n_onAdLoaded);
            return cb_onAdLoaded;
        }

        static void n_onAdLoaded(System.IntPtr jnienv, System.IntPtr native__this, System.IntPtr native_p0)
        {
            // Both handles are wrapped without taking ownership, so the Java side keeps its
            // references.
            var __this = Java.Lang.Object.GetObject<FixedAppOpenAdLoadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = Java.Lang.Object.GetObject<AppOpenAd>(native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.OnAdLoaded(p0);
        }

    }
}
