/*
 * Lets a managed subclass receive the Java onAdLoaded callback of an interstitial ad load, as
 * FixedAppOpenAdLoadCallback does for app-open ads.
 */
using System;
using Android.Gms.Ads.Interstitial;
using Android.Runtime;


namespace Android.Gms.Ads.Hack
{
    public abstract class FixedInterstitialAdLoadCallback : InterstitialAdLoadCallback
    {
        /// <summary>
        /// The Register attribute binds the Java onAdLoaded signature to this method, and
        /// GetOnAdLoadedHandler names the static method that supplies the native callback.
        /// </summary>
        [Register("onAdLoaded", "(Lcom/google/android/gms/ads/interstitial/InterstitialAd;)V", "GetOnAdLoadedHandler")]
        public virtual void OnAdLoaded(InterstitialAd interstitialAd)
        { }

        static Delegate? cb_onAdLoaded;
        /// <summary>
        /// Builds the JNI delegate once and caches it in cb_onAdLoaded for later calls.
        /// </summary>
        static Delegate GetOnAdLoadedHandler()
        {
            if (cb_onAdLoaded == null)
                cb_onAdLoaded = JNINativeWrapper.CreateDelegate((Action<System.IntPtr, System.IntPtr, System.IntPtr>)n_onAdLoaded);
            return cb_onAdLoaded;
        }

        /// <summary>
        /// Called from Java: wraps the native this and ad handles as managed objects without taking
        /// ownership, then calls the virtual OnAdLoaded so that subclass overrides run.
        /// </summary>
        static void n_onAdLoaded(System.IntPtr jnienv, System.IntPtr native__this, System.IntPtr native_p0)
        {
            var __this = Java.Lang.Object.GetObject<FixedInterstitialAdLoadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var p0 = Java.Lang.Object.GetObject<InterstitialAd>(native_p0, JniHandleOwnership.DoNotTransfer)!;
            __this.OnAdLoaded(p0);
        }

    }
}
