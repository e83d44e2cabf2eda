/*
 * Several MvvmCross view models for a dog name app, each built on BaseViewModel's logger,
 * messenger, navigation and helper services. ListViewModel loads male and female names for the
 * stored country code, marks those already saved as favorites, and fills Results for the selected
 * gender and letter, with an ad item inserted every 30 names. It keeps favorite state in step
 * through messenger messages: a toggle request publishes add or remove messages, and its own
 * handlers for those update the cached lists. MainViewModel opens four view models at once,
 * PrivacyViewModel requires a confirmation before storing a flag, SettingsViewModel dispatches
 * menu choices, and UpdateViewModel routes on that stored flag.
 */
using DogNameGenerator.Model;
using DogNameGenerator.DataAccess;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DogNameGenerator.Core.ViewModels
{
    /// <summary>
    /// ViewCreated subscribes to messages and then starts loading in the background, and
    /// ViewDestroy unsubscribes. maleNames, femaleNames and favorites stay null until InitData
    /// finishes, and SetData, UpdateGender and the add and remove handlers read them.
    /// </summary>
    public class ListViewModel : BaseViewModel
    {
        #region INTERFACE
        private readonly IFavoriteRepository _favoriteRepository;
        #endregion INTERFACE
        #region VARIABLES
        #endregion VARIABLES
        #region PROPERTIES
        /// <summary>
        /// Names are lowercased before StartsWith is applied, so a letter matches only when it is
        /// given in lower case.
        /// </summary>
        public string SelectedLetter { get; set; }
        public Gender SelectedGender { get; set; }
        public MvxObservableCollection<BaseNameListModel> Results { get => _results; set => SetProperty(ref _results, value, nameof(Results)); }
        /// <summary>
        /// Raised from the background load task with every letter of Helper.Alphabet that starts at
        /// least one item in Results.
        /// </summary>
        public EventHandler<List<string>> InitChipsEvent { get; set; }
        /// <summary>
        /// Raised by UpdateGender with letters taken from the new gender's unfiltered list.
        /// </summary>
        public EventHandler<List<string>> UpdateChipsEvent { get; set; }
        #endregion PROPERTIES
        #region PRIVATES
        private List<NameListModel> maleNames;
        private List<NameListModel> femaleNames;
        private List<FavoriteEntity> favorites;
        /// <summary>
        /// Tokens are kept so that ViewDestroy can unsubscribe each handler. Only the copy handler
        /// is subscribed with a strong reference, and the others use the messenger's default.
        /// </summary>
        private MvxSubscriptionToken favoriteMessageToken;
        private MvxSubscriptionToken addFavoriteMessageToken;
        private MvxSubscriptionToken removeFavoriteMessageToken;
        private MvxSubscriptionToken copyNameMessageToken;
        private MvxObservableCollection<BaseNameListModel> _results;
        #endregion PRIVATES
        public ListViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService, IFavoriteRepository favoriteRepository)
        : base(logProvider, navigationService)
        {
            _favoriteRepository = favoriteRepository;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            // Toggles a favorite. It looks the name up by name and gender, then deletes it if
            // found or adds it if not. Lists are not edited here: the published Add or Remove
            // message reaches this view model's own handlers below, and any other subscriber.
            favoriteMessageToken = messenger.Subscribe<FavoriteMessage>(async (message) => {
                logger.LogTrace($"{TAG}.FavoriteMessage");
                try
                {
                    // A sender that is not a NameListModel becomes null, and the exception raised
                    // when it is used is caught below and shown as the error toast.
                    NameListModel sender = message.Sender as NameListModel;
                    FavoriteEntity entity = await _favoriteRepository.Get(sender.Name, sender.Gender);
                    if(entity != null)
                    {
                        if (await _favoriteRepository.Delete(entity.Id))
                        {
                            messenger.Publish(new RemoveFavoriteMessage(this, entity));
                            ShowToast(LanguageKey.ListFavoriteToastRemoved);
                        }
                        else
                        {
                            ShowToast(LanguageKey.ListFavoriteToastError);
                        }  
                    }
                    else
                    {
                        entity = new FavoriteEntity(sender);
                        if (await _favoriteRepository.Add(entity))
                        {
                            messenger.Publish(new AddFavoriteMessage(this, entity));
                            ShowToast(LanguageKey.ListFavoriteToastAdded);
                        }
                        else
                        {
                            ShowToast(LanguageKey.ListFavoriteToastError);
                        } 
                    }
                }
                catch(Exception e)
                {
                    logger.LogError(e, "");
                    ShowToast(LanguageKey.ListFavoriteToastError);
                }
            });

            // Senders that are not NameListModel are ignored, and the toast shows only when
            // CopyText reports success.
            copyNameMessageToken = messenger.Subscribe<CopyNameMessage>((message) => {
                logger.LogTrace($"{TAG}.CopyNameMessage");
                NameListModel sender = message.Sender as NameListModel;
                if(sender != null)
                {
                    if(helperService.CopyText(sender.Name))
                    {
                        ShowToast(LanguageKey.ListCopy);
                    }
                }
            }, MvxReference.Strong);

            addFavoriteMessageToken = messenger.Subscribe<AddFavoriteMessage>((message) => {
                logger.LogTrace($"{TAG}.AddFavoriteMessage");
                // Results holds the same NameListModel instances as the cached gender list, so
                // both lookups often find one object. The second lookup covers a name that the
                // letter filter has removed from Results, so it still shows as a favorite when
                // Results is rebuilt.
                favorites.Add(message.Entity);
                var item = Results.FirstOrDefault(x => x.Name == message.Entity.Name && x.Gender == message.Entity.Gender) as NameListModel;
                item?.SetIsFavorite(true);
                item = message.Entity.Gender == Gender.Male
                    ? maleNames.FirstOrDefault(x => x.Name == message.Entity.Name)
                    : femaleNames.FirstOrDefault(x => x.Name == message.Entity.Name);
                item?.SetIsFavorite(true);
            });

            removeFavoriteMessageToken = messenger.Subscribe<RemoveFavoriteMessage>((message) => {
                logger.LogTrace($"{TAG}.RemoveFavoriteMessage");
                // An entry is removed only if the list holds one equal to message.Entity under
                // FavoriteEntity's equality.
                favorites.Remove(message.Entity);
                var item = Results.FirstOrDefault(x => x.Name == message.Entity.Name && x.Gender == message.Entity.Gender) as NameListModel;
                item?.SetIsFavorite(false);
                item = message.Entity.Gender == Gender.Male
                    ? maleNames.FirstOrDefault(x => x.Name == message.Entity.Name)
                    : femaleNames.FirstOrDefault(x => x.Name == message.Entity.Name);
                item?.SetIsFavorite(false);
            });

            // Called last so that the handlers already exist before data loading starts.
            InitData();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            messenger.Unsubscribe<FavoriteMessage>(favoriteMessageToken);
            messenger.Unsubscribe<AddFavoriteMessage>(addFavoriteMessageToken);
            messenger.Unsubscribe<RemoveFavoriteMessage>(removeFavoriteMessageToken);
            messenger.Unsubscribe<CopyNameMessage>(copyNameMessageToken);
            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Picks the list for SelectedGender, filters it by SelectedLetter unless told to ignore
        /// it, and adds an AdModel before every 30th name. For example, 65 names give names 0–29,
        /// an ad, names 30–59, an ad, then names 60–64, which is 67 items. Assigning a new
        /// collection raises the change notification for Results.
        /// </summary>
        public void SetData(bool ignoreSelectedLetter = false)
        {
            logger.LogTrace($"{TAG}.SetData");
            var source = SelectedGender == Gender.Male ? maleNames : femaleNames;
            var list = new List<BaseNameListModel>();
            var names = !ignoreSelectedLetter && !string.IsNullOrEmpty(SelectedLetter) ? source.Where(x => x.Name.ToLower().StartsWith(SelectedLetter)).ToList() : source;
            for(int i = 0; i < names.Count; i++)
            {
                if(i != 0 && i % 30 == 0)
                {
                    list.Add(new AdModel());
                }
                list.Add(names[i]);
            }
            Results = new MvxObservableCollection<BaseNameListModel>(list);
        }

        /// <summary>
        /// First builds Results without the letter filter so the chip letters reflect every name of
        /// the new gender. It then rebuilds with the letter filter, which can leave Results empty
        /// if no name for that gender starts with SelectedLetter.
        /// </summary>
        public void UpdateGender(Gender gender)
        {
            logger.LogTrace($"{TAG}.UpdateGender", gender.ToString());
            SelectedGender = gender;
            SetData(true);
            UpdateChipsEvent?.Invoke(this, Helper.Alphabet.Where(x => Results.Any(y => y.Name.StartsWith(x))).ToList());
            SetData();
        }

        /// <summary>
        /// Runs on the thread pool and is not awaited, so ViewCreated returns before any data
        /// exists. Favorites are loaded first because each NameListModel is built with its favorite
        /// flag. OrderBy is stable, so names sharing a first letter keep the order they have in the
        /// data.
        /// </summary>
        private void InitData()
        {
            logger.LogTrace($"{TAG}.InitData");
            Task.Run(async () => {
                favorites = await _favoriteRepository.GetAll();
                // The name data set is chosen by SettingsService.CountryCode.
                var allNames = JsonConvert.DeserializeObject<DataModel>(DataAccess.DataLoader.GetData(SettingsService.CountryCode));
                maleNames = allNames.Male.Select(x => new NameListModel(messenger, x, Gender.Male, favorites.Any(y => y.Name == x && y.Gender == Gender.Male))).OrderBy(x => Helper.Alphabet.IndexOf(x.Name[0].ToString())).ToList();
                femaleNames = allNames.Female.Select(x => new NameListModel(messenger, x, Gender.Female, favorites.Any(y => y.Name == x && y.Gender == Gender.Female))).OrderBy(x => Helper.Alphabet.IndexOf(x.Name[0].ToString())).ToList();
                SetData();
                InitChipsEvent?.Invoke(this, Helper.Alphabet.Where(x => Results.Any(y => y.Name.StartsWith(x))).ToList());
            });
        }
    }

    /// <summary>
    /// Shows the connection error popup on creation when there is no connection.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        #region COMMANDS
        public IMvxAsyncCommand ShowInitialViewModelsCommand { get; }
        #endregion COMMANDS
        #region PROPERTIES
        #endregion PROPERTIES
        #region PRIVATES
        #endregion PRIVATES
        public MainViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
        : base(logProvider, navigationService)
        {
            ShowInitialViewModelsCommand = new MvxAsyncCommand(ShowInitialViewModels);
        }

        public override void ViewCreated()
        {
            base.ViewCreated();
            if (!helperService.IsConnected)
            {
                ShowConnectionErrorPopup();
            }
        }

        private Task ShowInitialViewModels()
        {
            logger.LogTrace($"{TAG}.ShowInitialViewModels");
            // All four navigations start while the list is built and are not run in sequence. The
            // returned task completes when every one has finished, and it faults if any of them
            // fails.
            return Task.WhenAll(new List<Task>()
            {
                NavigationService.Navigate<GeneratorViewModel>(),
                NavigationService.Navigate<ListViewModel>(),
                NavigationService.Navigate<FavoriteViewModel>(),
                NavigationService.Navigate<SettingsViewModel>()
            });
        }
    }

    /// <summary>
    /// The commands are created on first access and cached in their fields.
    /// </summary>
    public class PrivacyViewModel : BaseViewModel
    {
        #region COMMANDS
        private IMvxAsyncCommand _showPrivacyPolicyCommand;
        private IMvxAsyncCommand _continueCommand;
        #endregion COMMANDS
        #region PROPERTIES
        public bool IsPrivacyPolicyConfirmed { get => _isPrivacyPolicyConfirmed; set => SetProperty(ref _isPrivacyPolicyConfirmed, value, nameof(IsPrivacyPolicyConfirmed)); }
        #endregion PROPERTIES
        #region PRIVATES
        private bool _isPrivacyPolicyConfirmed;
        #endregion PRIVATES
        public PrivacyViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
        : base(logProvider, navigationService)
        {
        }

        public IMvxAsyncCommand ShowPrivacyPolicyCommand => _showPrivacyPolicyCommand ?? (_showPrivacyPolicyCommand = new MvxAsyncCommand(async () => {
            logger.LogTrace($"{TAG}.ShowPrivacyPolicyCommand");
            await NavigationService.Navigate<BrowserViewModel>();
        }));

        public IMvxAsyncCommand ContinueCommand => _continueCommand ?? (_continueCommand = new MvxAsyncCommand(async () => {
            logger.LogTrace($"{TAG}.ContinueCommand");
            // Continuing is refused with a toast until IsPrivacyPolicyConfirmed is true.
            if(!IsPrivacyPolicyConfirmed)
            {
                ShowToast(LanguageKey.PrivacyConfirmToast);
                return;
            }
            // Stored before navigating, so a later UpdateViewModel.Continue goes straight to
            // MainViewModel.
            SettingsService.IsPrivacyConfirmed = true;
            await NavigationService.Navigate<MainViewModel>(Constants.ClearBackStackBundle);
        }));
    }

    public class SettingsViewModel : BaseViewModel
    {
        #region COMMANDS
        private IMvxAsyncCommand<SettingsModel> _selectSettingCommand;
        #endregion COMMANDS
        #region PROPERTIES
        /// <summary>
        /// Built once on first read, so the titles use the translation active at that moment.
        /// </summary>
        public List<SettingsModel> Settings
        {
            get
            {
                if(_settings == null)
                {
                    _settings = new List<SettingsModel>()
                    {
                        new SettingsModel(GetTranslation(LanguageKey.SettingsPrivacyPolicy), "ic_lock", Setting.PrivacyPolicy),
                        new SettingsModel(GetTranslation(LanguageKey.SettingsInfoAbout), "ic_info", Setting.About),
                        new SettingsModel(GetTranslation(LanguageKey.SettingsContactUs), "ic_envelope", Setting.Contact)
                    };
                }
                return _settings;
            }
        }
        #endregion PROPERTIES
        #region PRIVATES
        private List<SettingsModel> _settings;
        #endregion PRIVATES
        public SettingsViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
        : base(logProvider, navigationService)
        {
        }

        /// <summary>
        /// Setting values with no case here do nothing.
        /// </summary>
        public IMvxAsyncCommand<SettingsModel> SelectSettingCommand => _selectSettingCommand ?? (_selectSettingCommand = new MvxAsyncCommand<SettingsModel>(async(menuItem) => {
            logger.LogTrace($"{TAG}.SelectSettingCommand", menuItem.Setting.ToString());
            switch(menuItem.Setting)
            {
                case Setting.Rate:
                    helperService.ShowMarket();
                    break;
                case Setting.PrivacyPolicy:
                    await NavigationService.Navigate<BrowserViewModel>();
                    break;
                case Setting.About:
                    // The version name is appended after a line break, and the OK button has an
                    // empty action.
                    ShowPopup(LanguageKey.SettingsVersionPopupTitle, $"\r\n{GetTranslation(LanguageKey.SettingsVersionPopupText)}: {helperService.VersionName}", "OK", () => {});
                    break;
                case Setting.Contact:
                    // Opens a mail composer through the helper service with a fixed recipient and
                    // subject.
                    helperService.SendMail("support@dognames.example", "DOG NAME GENERATOR");
                    break;
            }
        }));
    }
    
    /// <summary>
    /// Continue sends the user to the privacy screen until the privacy flag has been stored, and to
    /// MainViewModel afterwards.
    /// </summary>
    public class UpdateViewModel : BaseViewModel
    {
        #region COMMANDS
        public UpdateViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService)
        : base(logProvider, navigationService)
        {
        }

        #endregion COMMANDS
        public void Continue()
        {
            logger.LogTrace($"{TAG}.Continue");
            // Navigation is started on the thread pool and not awaited, so Continue returns before
            // it happens.
            Task.Run(async () => {
                if(!SettingsService.IsPrivacyConfirmed)
                {
                    await NavigationService.Navigate<PrivacyViewModel>();
                }
                else
                {
                    await NavigationService.Navigate<MainViewModel>(Constants.ClearBackStackBundle);
                }
            });
        }
    }
}
