/*
 * Base for the app's view models: the constructor takes the messenger, helper and popup services
 * from the MvvmCross IoC container, so those must be registered before any view model is built.
 * Translations, toasts, popups and snackbars all go through GetTranslation and the popup service.
 * Ads run only through ShowAdEvent, which a view has to set before TryShowAd can do anything.
 */
using System.Globalization;
using Acr.UserDialogs;
using DogNameGenerator.Core.Localization;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace DogNameGenerator.Core.ViewModels
{
    public class BaseViewModel : MvxNavigationViewModel
    {
        public readonly ILogger logger;
        protected readonly IMvxMessenger messenger;
        protected readonly IHelperService helperService;
        protected readonly IPopupService popupService;
        protected readonly IUserDialogs loaderService;

        /// <summary>
        /// The runtime type name, so each subclass logs under its own name.
        /// </summary>
        protected string TAG => GetType().Name;

        public EventHandler ShowAdEvent { get; set; }

        public BaseViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            logger = logProvider.CreateLogger(TAG);
            messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            helperService = Mvx.IoCProvider.Resolve<IHelperService>();
            popupService = Mvx.IoCProvider.Resolve<IPopupService>();
            loaderService = UserDialogs.Instance;
        }

        #region Translations and messages

        /// <summary>
        /// Looks up the LanguageKey member's name in the culture of SettingsService.CountryCode;
        /// ResourceManager gives null for a missing key.
        /// </summary>
        public string GetTranslation(LanguageKey key) =>
            AppResources.ResourceManager.GetString(key.ToString(), new CultureInfo(SettingsService.CountryCode));

        protected void ShowToast(LanguageKey key) => ShowToast(GetTranslation(key));

        public void ShowToast(string message) => popupService.ShowToast(message);

        protected void ShowPopup(LanguageKey title, string content, string buttonText, Action action) =>
            popupService.ShowPopup(GetTranslation(title), content, buttonText, action);

        public void ShowSnackbar(object view, string message, int duration, string actionText, Action action) =>
            popupService.ShowSnackBar(view, message, duration, actionText, action);

        protected void ShowConnectionErrorPopup() =>
            ShowPopup(LanguageKey.ConnectionErrorTitle, GetTranslation(LanguageKey.ConnectionErrorText), "OK", () => { });

        #endregion

        #region Ads

        // An interstitial ad is offered at most every 2 minutes; without one the caller runs its action itself.
        protected bool TryShowAd()
        {
            logger.LogTrace($"{TAG}.TryShowAd");
            // Returns false when there is no subscriber or when the last interstitial was less
            // than two minutes ago: one shown 90 seconds ago gives false, and one shown 121
            // seconds ago lets the ad run.
            if (ShowAdEvent == null || SettingsService.LastInterstitialDisplayDate.AddMinutes(2) > DateTime.UtcNow)
                return false;

            // The loading indicator is not hidden anywhere in this class, so the ad handler is
            // left to hide it.
            loaderService.ShowLoading();
            ShowAdEvent.Invoke(this, EventArgs.Empty);
            return true;
        }

        #endregion

        #region Set Properties

        public bool IsNoResults
        {
            get => _isNoResults;
            set => SetProperty(ref _isNoResults, value);
        }
        private bool _isNoResults;

        #endregion
    }

    public class BrowserViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService) : BaseViewModel(logProvider, navigationService)
    {
    }
}
