/*
 * Drives a dog-name generator screen: it draws random names for the selected gender from a
 * country-specific JSON list, keeps a history of shown names for stepping back, and adds or
 * removes the current name as a favorite. When the view is created it subscribes to add/remove
 * favorite messages, which keep the in-memory favorites and the male and female name pools in
 * sync, and then loads data on a background task. Each user command stores its own name in
 * selectedProcess and calls TryShowAd; when that returns false it runs ContinueCommand at once,
 * which switches on the stored name. ContinueCommand then hides the loader and raises
 * LoadAdsEvent.
 */
using DogNameGenerator.DataAccess;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DogNameGenerator.Core.ViewModels
{
    public class GeneratorViewModel : BaseViewModel
    {
        protected readonly IFavoriteRepository _favoriteRepository;
        /// <summary>
        /// In-memory copy of the repository's favorites, filled by InitData; the message handlers
        /// and ContinueCommand read it, so it is null until loading finishes.
        /// </summary>
        private List<FavoriteEntity> favorites;
        /// <summary>
        /// Shuffled pool of male names that are not favorites; a name leaves it when favorited and
        /// returns when unfavorited.
        /// </summary>
        private List<NameModel> maleNames;
        private List<NameModel> femaleNames;
        /// <summary>
        /// History of shown results in the order they were produced; index points at the entry
        /// currently in Result.
        /// </summary>
        private List<NameModel> generatedNames = new List<NameModel>();
        private MvxSubscriptionToken addFavoriteMessageToken;
        private MvxSubscriptionToken removeFavoriteMessageToken;
        private int index;
        /// <summary>
        /// Name of the last requested command; the string must match a case label in
        /// ContinueCommand, or nothing but the loader and ad steps runs.
        /// </summary>
        private string selectedProcess;
        private IMvxCommand _nextCommand;
        private IMvxCommand _prevCommand;
        private IMvxCommand _copyCommand;
        private IMvxAsyncCommand _favoriteCommand;
        private IMvxAsyncCommand _continueCommand;
        private NameModel _result;
        private string _favoriteIcon = "ic_heart_1";

        public EventHandler LoadAdsEvent { get; set; }
        public Gender SelectedGender { get; set; }

        public GeneratorViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService, IFavoriteRepository favoriteRepository) : base(logProvider, navigationService)
        {
            _favoriteRepository = favoriteRepository;
        }
        public override void ViewCreated()
        {
            base.ViewCreated();
            // A favorited name is taken out of its gender's pool so NextCommand cannot draw it,
            // and the heart switches to "ic_heart_2" if that name is showing.
            addFavoriteMessageToken = messenger.Subscribe<AddFavoriteMessage>((AddFavoriteMessage message) =>
            {
                logger.LogTrace($"{TAG}.AddFavoriteMessage");
                var model = new FavoriteModel(messenger, message.Entity);
                
                favorites.Add(model.Entity);
                if (model.Gender == Gender.Male)
                {
                    // If the name is not in the pool, FirstOrDefault yields null and Remove just
                    // returns false.
                    maleNames.Remove(maleNames.FirstOrDefault(x => x.Name == model.Name && x.Gender == model.Gender));
                }
                else
                {
                    femaleNames.Remove(femaleNames.FirstOrDefault(x => x.Name == model.Name && x.Gender == model.Gender));
                }

                if (Result?.Name == model.Name && Result.Gender == model.Gender)
                {
                    FavoriteIcon = "ic_heart_2";
                }
            });
            // Finds the stored favorite by Id and puts its name back into its pool, checking with
            // Any first so the pool never gets a duplicate.
            removeFavoriteMessageToken = messenger.Subscribe<RemoveFavoriteMessage>((RemoveFavoriteMessage message) =>
            {
                logger.LogTrace($"{TAG}.RemoveFavoriteMessage");
                var model = favorites.FirstOrDefault(x => x.Id == message.Entity.Id);
                favorites.Remove(model);

                // A gender other than Male or Female matches neither branch, so no name is
                // restored.
                if (model.Gender == Gender.Male && !maleNames.Any(x => x.Name == model.Name && x.Gender == model.Gender))
                {
                    maleNames.Add(new NameModel(model.Name, model.Gender));
                }
                else if (model.Gender == Gender.Female && !femaleNames.Any(x => x.Name == model.Name && x.Gender == model.Gender))
                {
                    femaleNames.Add(new NameModel(model.Name, model.Gender));
                }

                if (Result?.Name == model.Name && Result.Gender == model.Gender)
                {
                    FavoriteIcon = "ic_heart_1";
                }
            });

            InitData();
        }
        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Unsubscribing here stops the handlers from changing this view model's lists after
            // its view is gone.
            messenger.Unsubscribe<AddFavoriteMessage>(addFavoriteMessageToken);
            messenger.Unsubscribe<RemoveFavoriteMessage>(removeFavoriteMessageToken);

            base.ViewDestroy(viewFinishing);
        }

        private void InitData()
        {
            logger.LogTrace($"{TAG}.InitData");
            // Runs on a background task, so InitData returns before the lists exist; SetData and
            // the commands need the pools and favorites to be set first.
            Task.Run(async () =>
            {
                favorites = await _favoriteRepository.GetAll().ConfigureAwait(true);
                FavoriteIcon = "ic_heart_1";

                var dataModel = JsonConvert.DeserializeObject<DataModel>(DataLoader.GetData(SettingsService.CountryCode));

                // Drops names already favorited for that gender, then shuffles them with random
                // Guid keys; for example, Male ["Rex","Max","Buddy"] with Max favorited gives Rex
                // and Buddy in random order.
                maleNames = dataModel.Male.Where(x => !favorites.Any(y => y.Name == x && y.Gender == Gender.Male)).OrderBy(x => Guid.NewGuid()).Select(x => new NameModel(x, Gender.Male)).ToList();
                femaleNames = dataModel.Female.Where(x => !favorites.Any(y => y.Name == x && y.Gender == Gender.Female)).OrderBy(x => Guid.NewGuid()).Select(x => new NameModel(x, Gender.Female)).ToList();

                SetData();
            });
        }

        private void SetData()
        {
            logger.LogTrace($"{TAG}.SetData");
            // Takes the first name of the shuffled pool, with no removal; First throws when the
            // pool is empty.
            Result = SelectedGender == Gender.Male ? maleNames.First() : femaleNames.First();
            generatedNames.Add(Result);
            // The new result is appended, and index moves to the end of the history.
            index = generatedNames.Count - 1;
        }

        /// <summary>
        /// Next, Prev, Copy and Favorite all follow this pattern: record the request, then continue
        /// at once unless an ad is shown.
        /// </summary>
        public IMvxCommand NextCommand => _nextCommand ?? (_nextCommand = new MvxCommand(() =>
        {
            logger.LogTrace($"{TAG}.NextCommand");
            selectedProcess = "NextCommand";
            if (!TryShowAd())
            {
                ContinueCommand.Execute();
            }
        }));
        public IMvxCommand PrevCommand => _prevCommand ?? (_prevCommand = new MvxCommand(() =>
        {
            logger.LogTrace($"{TAG}.PrevCommand");
            selectedProcess = "PrevCommand";
            if (!TryShowAd())
            {
                ContinueCommand.Execute();
            }
        }));
        public IMvxCommand CopyCommand => _copyCommand ?? (_copyCommand = new MvxCommand(() =>
        {
            logger.LogTrace($"{TAG}.CopyCommand");
            selectedProcess = "CopyCommand";
            if (!TryShowAd())
            {
                ContinueCommand.Execute();
            }
        }));
        public IMvxAsyncCommand FavoriteCommand => _favoriteCommand ?? (_favoriteCommand = new MvxAsyncCommand(async () =>
        {
            logger.LogTrace($"{TAG}.FavoriteCommand");
            selectedProcess = "FavoriteCommand";
            if (!TryShowAd())
            {
                ContinueCommand.Execute();
            }
        }));
        public IMvxAsyncCommand ContinueCommand => _continueCommand ?? (_continueCommand = new MvxAsyncCommand(async () =>
        {
            logger.LogTrace($"{TAG}.ContinueCommand", selectedProcess);
            switch (selectedProcess)
            {
                case "NextCommand":
                    // Reshuffles and picks any remaining name without removing it, so names can
                    // repeat; an empty pool yields null and a run-out toast.
                    Result = SelectedGender == Gender.Male ? maleNames.OrderBy(x => Guid.NewGuid()).FirstOrDefault() : femaleNames.OrderBy(x => Guid.NewGuid()).FirstOrDefault();
                    if (Result is null)
                    {
                        ShowToast(LanguageKey.MessageRunOutNames);
                        break;
                    }

                    // "ic_heart_2" marks the result as a favorite and "ic_heart_1" as not.
                    FavoriteIcon = favorites.Any(x => x.Name == Result.Name && x.Gender == Result.Gender) ? "ic_heart_2" : "ic_heart_1";
                    generatedNames.Add(Result);
                    index = generatedNames.Count - 1;
                    break;
                case "PrevCommand":
                    // With history [A,B,C] and index 2, Prev shows B (index 1), then A (index 0),
                    // and further presses do nothing; a later Next appends after C and moves index
                    // to the end again.
                    if (generatedNames.Any() && index != 0)
                    {
                        Result = generatedNames[--index];
                        FavoriteIcon = favorites.Any(x => x.Name == Result.Name && x.Gender == Result.Gender) ? "ic_heart_2" : "ic_heart_1";
                    }
                    break;
                case "CopyCommand":
                    // The "copied" toast only appears when CopyText reports success.
                    if (Result != null && helperService.CopyText(Result.Name))
                    {
                        ShowToast(LanguageKey.Copied);
                    }
                    break;
                case "FavoriteCommand":
                    try
                    {
                        // Toggles the favorite: an existing match is deleted, otherwise a new
                        // entity is added. Publishing the message triggers this class's own
                        // handlers, which update favorites, the pools and the heart icon.
                        var favorite = favorites.FirstOrDefault(x => x.Name == Result.Name && x.Gender == Result.Gender);
                        if (favorite is not null)
                        {
                            if (await _favoriteRepository.Delete(favorite.Id).ConfigureAwait(true))
                            {
                                messenger.Publish(new RemoveFavoriteMessage(this, favorite));
                                ShowToast(LanguageKey.Removed);
                            }
                            else
                            {
                                ShowToast(LanguageKey.Failed);
                            }
                        }
                        else
                        {
                            favorite = new FavoriteEntity(Result);
                            if (await _favoriteRepository.Add(favorite).ConfigureAwait(true))
                            {
                                messenger.Publish(new AddFavoriteMessage(this, favorite));
                                ShowToast(LanguageKey.Favorited);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any repository or lookup exception, including a null Result, is logged
                        // and reported with the failed toast.
                        logger.LogError(e, "");
                        ShowToast(LanguageKey.Failed);
                    }
                    break;
            }

            // Runs after every case, including unknown or empty selectedProcess values.
            loaderService.HideLoading();
            LoadAdsEvent?.Invoke(this, EventArgs.Empty);
        }));

        /// <summary>
        /// Changing gender adds the first name of that gender's pool to the history and shows it.
        /// </summary>
        public void SetGender(Gender gender)
        {
            logger.LogTrace($"{TAG}.SetGender", gender.ToString());
            SelectedGender = gender;

            SetData();
        }

        #region Set
        public NameModel Result
        {
            get => _result;
            // SetProperty raises a change notification, so bound views refresh when a new name is
            // shown.
            set => SetProperty(ref _result, value);
        }
        /// <summary>
        /// Icon resource name for the favorite button, switched between "ic_heart_1" and
        /// "ic_heart_2" as the current result's favorite state changes.
        /// </summary>
        public string FavoriteIcon
        {
            get => _favoriteIcon;
            set => SetProperty(ref _favoriteIcon, value);
        }
        #endregion
    }
}
