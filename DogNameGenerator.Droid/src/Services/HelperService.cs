/*
 * Platform helpers for the shared code: app version, network check, the store listing, a feedback
 * e-mail and copying text to the clipboard. Each works against the activity that MAUI reports as
 * current, and logs through a logger taken from the MvvmCross container at construction. Failures
 * are caught in place and turned into a fallback value, a web-page fallback, a toast or a false
 * result instead of being thrown.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using MvvmCross;
using Uri = Android.Net.Uri;

namespace DogNameGenerator.Droid.Services
{
    public class HelperService : IHelperService
    {
        readonly Microsoft.Extensions.Logging.ILogger _logger;
        /// <summary>
        /// Reads the current activity on every access, so it can be null when no activity is in the
        /// foreground.
        /// </summary>
        public Activity Context => Platform.CurrentActivity;
        public string TAG => GetType().Name;

        public HelperService()
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);
        }

        public string VersionName
        {
            get
            {
                try
                {
                    return Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionName;
                }
                catch
                {
                    // Any failure, including a null Context, yields "1.0.0" instead of an
                    // exception.
                    return "1.0.0";
                }
            }
        }

        public bool IsConnected
        {
            get
            {
                try
                {
                    // Only full internet access counts, so constrained or local-only access
                    // returns false.
                    return Connectivity.NetworkAccess == NetworkAccess.Internet;
                }
                catch
                {
                    return false;
                }
            }
        }


        public void ShowMarket()
        {
            try
            {
                _logger.LogTrace(TAG + ".ShowMarket");
                var intent = new Intent(Intent.ActionView, Uri.Parse($"market://details?id={Context.PackageName}"));
                // NewTask is needed because the intent is started from the application context and
                // not from an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                // When no app handles market links, the same listing opens as a web page.
                ShowWebsite("http://play.google.com/store/apps/details?id=" + Context.PackageName);
            }
        }

        public void SendMail(string email, string subject)
        {
            _logger.LogTrace(TAG + ".SendMail");
            try
            {
                // SENDTO with a bare mailto: URI limits the choice to e-mail apps, and the address
                // and subject go in as extras.
                var emailIntent = new Intent(Intent.ActionSendto);
                emailIntent.SetData(Uri.Parse("mailto:"));
                emailIntent.PutExtra(Intent.ExtraEmail, new[] { email });
                emailIntent.PutExtra(Intent.ExtraSubject, subject);

                Platform.CurrentActivity.StartActivity(emailIntent);
            }
            catch (ActivityNotFoundException ex)
            {
                _logger.LogError(ex, TAG);
                Toast.MakeText(Context, Context.GetString(Resource.String.error_message_email), ToastLength.Short).Show();
            }
        }

        public bool CopyText(string text)
        {
            _logger.LogTrace(TAG + ".CopyText");

            try
            {
                var clipboardManager = (ClipboardManager) Context.GetSystemService(Android.Content.Context.ClipboardService);
                var clip = ClipData.NewPlainText("Dog Name Generator", text);
                // Returns true only when the clip was set, and any exception is logged and
                // reported as false.
                clipboardManager.PrimaryClip = clip;
            }
            catch (Exception e)
            { 
                _logger.LogError(e, "");
                return false;
            }
            return true;
        }

        private void ShowWebsite(string url)
        {
            _logger.LogTrace(TAG + ".ShowWebsite");
            try
            {
                var intent = new Intent(Intent.ActionView, Uri.Parse(url));
                intent.AddFlags(ActivityFlags.NewTask);
                Context.StartActivityForResult(intent, 0);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "");
            }
        }
    }
}
