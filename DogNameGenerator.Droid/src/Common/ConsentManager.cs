/*
 * Runs the Google User Messaging Platform consent flow for an activity and records the outcome in
 * SettingsService. RequestConsentInfoUpdate starts the flow, and the SDK then calls back into this
 * same object, which acts as every listener. A successful info update loads the form when consent
 * is required or already obtained, a loaded form is shown, and a clean dismissal stores the Npa
 * value and marks the flow done. Failures at any stage are only logged, and IsConsentGranted stays
 * unset, so a later request runs the whole flow again.
 */
using Android.App;
using Android.Content;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Serilog;
using System;
using Xamarin.Google.UserMesssagingPlatform;

using static Xamarin.Google.UserMesssagingPlatform.UserMessagingPlatform;

namespace DogNameGenerator.Droid.Common
{
    // https://developers.google.com/ad-manager/mobile-ads-sdk/android/european-user-consent

    public class ConsentManager : Java.Lang.Object, IConsentInformationOnConsentInfoUpdateSuccessListener,
        IConsentInformationOnConsentInfoUpdateFailureListener, IOnConsentFormLoadSuccessListener, IOnConsentFormLoadFailureListener, IConsentFormOnConsentFormDismissedListener
    {
        private const string TAG = nameof(ConsentManager);
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        /// <summary>
        /// The activity used both to fetch consent information and to host the form.
        /// </summary>
        private readonly Activity _context;


        public ConsentManager(Activity context)
        {
            var loggerFac = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFac.CreateLogger(GetType().Name);
            _context = context;
        }


        public void RequestConsentInfoUpdate()
        {
            _logger.LogTrace($"{nameof(ConsentManager)}.{nameof(RequestConsentInfoUpdate)}");

            // Once a dismissal has completed, later calls request no further update.
            if (SettingsService.IsConsentGranted)
                return;

            // Requests are sent as not under the age of consent.
            var parameters = new ConsentRequestParameters.Builder()
                .SetTagForUnderAgeOfConsent(false)
                .Build();

            var consentInformation = GetConsentInformation(_context);
            // This instance receives the outcome through OnConsentInfoUpdateSuccess or
            // OnConsentInfoUpdateFailure.
            consentInformation.RequestConsentInfoUpdate(_context, parameters, this, this);
        }


        public void OnConsentFormLoadSuccess(IConsentForm form)
        {
            _logger.LogInformation($"{nameof(ConsentManager)}.{nameof(OnConsentFormLoadSuccess)}");

            form.Show(_context, this);
        }


        public void OnConsentInfoUpdateSuccess()
        {
            _logger.LogInformation($"{nameof(ConsentManager)}.{nameof(OnConsentInfoUpdateSuccess)}");

            var consentInformation = GetConsentInformation(_context);
            
            switch (consentInformation.ConsentStatus)
            {
                // An Obtained status also reloads and shows the form. Any other status ends the
                // flow without a form and without setting IsConsentGranted.
                case ConsentInformation.ConsentStatusRequired:
                case ConsentInformation.ConsentStatusObtained:
                    LoadConsentForm(_context, this, this);
                    break;

                default:
                    break;
            }
        }


        public void OnConsentInfoUpdateFailure(FormError error)
        {
            var ex = new Exception($"{nameof(ConsentManager)}.{nameof(OnConsentInfoUpdateFailure)}: {error.Message}");
            _logger.LogError(ex, "");
        }


        public void OnConsentFormLoadFailure(FormError error)
        {
            var ex = new Exception($"{nameof(ConsentManager)}.{nameof(OnConsentFormLoadFailure)}: {error.Message}");
            _logger.LogError(ex, "");
        }

        public void OnConsentFormDismissed(FormError error)
        {
            if (error != null)
            {
                var ex = new Exception($"{nameof(ConsentManager)}.{nameof(OnConsentFormDismissed)}: {error.Message}");
                _logger.LogError(ex, "");
                // Returning here leaves IsConsentGranted false, so the next
                // RequestConsentInfoUpdate retries.
                return;
            }

            var consentInformation = GetConsentInformation(_context);
            switch (consentInformation.ConsentStatus)
            {
                case ConsentInformation.ConsentStatusObtained:
                    SettingsService.Npa = "0";
                    break;

                // Any status other than Obtained, including Required, stores "1".
                case ConsentInformation.ConsentStatusRequired:
                default:
                    SettingsService.Npa = "1";
                    break;
            }

            // This is set after either Npa value, so it marks a finished flow rather than an
            // obtained consent.
            SettingsService.IsConsentGranted = true;
        }
    }
}
