/*
 * Backs the favorites screen: it loads stored favorite names from the repository, wraps each in a
 * FavoriteModel and keeps a full list (allFavorites) beside the bound Favorites collection that
 * sorting, filtering and searching rebuild. Item-level actions arrive as messenger messages
 * subscribed in ViewCreated and released in ViewDestroy; add and remove handlers update both lists
 * together. Saving either creates a new favorite or edits FavoriteItemToEdit, depending on whether
 * the edit panel was opened by AddCommand or by an edit message. A deleted favorite is held so
 * RestoreDeletedName can re-add it, and the chosen sort order is persisted through
 * SettingsService.
 */
using DogNameGenerator.DataAccess;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace DogNameGenerator.Core.ViewModels
{
    public class FavoriteViewModel : BaseViewModel
    {
        private readonly IFavoriteRepository _favoriteRepository;
        private MvxSubscriptionToken? copyNameMessageToken;
        private MvxSubscriptionToken? editFavoriteItemMessageToken;
        private MvxSubscriptionToken? addFavoriteMessageToken;
        private MvxSubscriptionToken? removeFavoriteMessageToken;

        /// <summary>
        /// Last favorite removed from the repository by a remove message; RestoreDeletedName
        /// re-adds it and then clears it.
        /// </summary>
        private FavoriteModel? deletedFavorite;

        /// <summary>
        /// Unfiltered list of every loaded favorite; Favorites is always rebuilt from this or from
        /// itself.
        /// </summary>
        private List<FavoriteModel>? allFavorites;

        private List<RadioModel>? defaultSortOptions;
        private List<RadioModel>? sortOptions;

        /// <summary>
        /// Raised with the removed name only after a repository delete succeeds, so the view can
        /// offer an undo.
        /// </summary>
        public EventHandler<string?>? DeletedFavoriteEvent { get; set; }
        /// <summary>
        /// Null while adding a new favorite; set by an edit message so ProcessSaveCommand updates
        /// this item instead of creating one.
        /// </summary>
        public FavoriteModel? FavoriteItemToEdit { get; set; }

        public FavoriteViewModel(
            ILoggerFactory logProvider,
            IMvxNavigationService navigationService,
            IFavoriteRepository favoriteRepository)
            : base(logProvider, navigationService)
        {
            _favoriteRepository = favoriteRepository;
            // Each option is marked selected when it matches the stored sort type, so the popup
            // opens on the current choice.
            defaultSortOptions = [
                new(GetTranslation(LanguageKey.Favorites_SortByAZ), (int)SortType.AZ,
                    SettingsService.SelectedSortType == SortType.AZ),
                new(GetTranslation(LanguageKey.Favorites_SortByZA), (int)SortType.ZA,
                    SettingsService.SelectedSortType == SortType.ZA),
                new(GetTranslation(LanguageKey.Favorites_CreatedDateAscending), (int)SortType.CreatedDateAscending,
                    SettingsService.SelectedSortType == SortType.CreatedDateAscending),
                new(GetTranslation(LanguageKey.Favorites_CreatedDateDescending), (int)SortType.CreatedDateDescending,
                    SettingsService.SelectedSortType == SortType.CreatedDateDescending)
            ];
            // Both fields reference the same list, so IsSelected changes made through sortOptions
            // are seen through defaultSortOptions too.
            sortOptions = defaultSortOptions;
        }

        public override async Task Initialize()
        {
            var favorites = await _favoriteRepository.GetAll();
            // Loaded newest first; SortNames then builds Favorites in the user's chosen order
            // without changing this list.
            allFavorites = favorites.Select(x => new FavoriteModel(messenger, x))
                .OrderByDescending(x => x.Entity.Date).ToList();

            SortNames(allFavorites);
            IsNoResults = Favorites.Count == 0;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            // Copy and edit handlers are subscribed with strong references; the tokens are kept so
            // ViewDestroy can unsubscribe every handler.
            copyNameMessageToken = messenger.Subscribe<CopyNameMessage>(message =>
            {
                logger.LogTrace(TAG + ".CopyNameMessage", null);
                if (message.Sender is FavoriteModel model)
                {
                    var result = helperService.CopyText(model.Name);
                    if (result) ShowToast(LanguageKey.SuccessfullyCopied);
                }
            }, MvxReference.Strong);

            editFavoriteItemMessageToken = messenger.Subscribe<EditFavoriteItemMessage>(message =>
            {
                logger.LogTrace(TAG + ".EditFavoriteItemMessage", null);
                // The sender is expected to be the FavoriteModel being edited; its name and gender
                // prefill the panel fields.
                FavoriteItemToEdit = (FavoriteModel)message.Sender;
                Name = FavoriteItemToEdit.Name;
                SelectedGender = Genders.FirstOrDefault(x => x.Value == (int)FavoriteItemToEdit.Gender);

                IsAddOrEditPanelVisible = true;
            }, MvxReference.Strong);

            addFavoriteMessageToken = messenger.Subscribe<AddFavoriteMessage>(message =>
            {
                logger.LogTrace(TAG + ".AddFavoriteMessage", null);
                var model = new FavoriteModel(messenger, message.Entity);
                // The new item is appended to allFavorites and added to the visible list, then the
                // visible list is re-sorted into a new collection.
                allFavorites.Add(model);
                Favorites.Add(model);
                IsNoResults = Favorites.Count == 0;
                SortNames(Favorites.ToList());
            });

            removeFavoriteMessageToken = messenger.Subscribe<RemoveFavoriteMessage>(async message =>
            {
                logger.LogTrace(TAG + ".RemoveFavoriteMessage", null);
                // The item is dropped from both lists whether or not it is deleted from storage;
                // only IsRemoveFromFavorite triggers the repository delete.
                var favoriteItem = allFavorites.FirstOrDefault(x => x.Entity.Id == message.Entity.Id);
                allFavorites.Remove(favoriteItem);
                Favorites.Remove(favoriteItem);
                IsNoResults = Favorites.Count == 0;

                var result = message.IsRemoveFromFavorite;
                if (result)
                    result = await _favoriteRepository.Delete(favoriteItem.Entity.Id);
                // Without a successful delete, deletedFavorite keeps its previous value and no
                // event is raised.
                if (result)
                {
                    deletedFavorite = favoriteItem;
                    DeletedFavoriteEvent?.Invoke(this, favoriteItem.Name);
                }
            });

            // Reloads favorites from the repository, blocking the caller through Wait until the
            // list is rebuilt.
            InitData();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            messenger.Unsubscribe<CopyNameMessage>(copyNameMessageToken);
            messenger.Unsubscribe<EditFavoriteItemMessage>(editFavoriteItemMessageToken);
            messenger.Unsubscribe<AddFavoriteMessage>(addFavoriteMessageToken);
            messenger.Unsubscribe<RemoveFavoriteMessage>(removeFavoriteMessageToken);
            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Tags are matched case-sensitively; a null, empty or unknown tag shows every favorite.
        /// The result keeps allFavorites order rather than the selected sort.
        /// </summary>
        public void FilterData(string? tag = "")
        {
            logger.LogTrace(TAG + ".FilterData", tag);
            var data = tag switch
            {
                "male" => allFavorites.Where(x => x.Gender == Gender.Male),
                "female" => allFavorites.Where(x => x.Gender == Gender.Female),
                _ => allFavorites,
            };

            Favorites = new MvxObservableCollection<FavoriteModel>(data);
        }

        /// <summary>
        /// Case-insensitive substring match on the name, e.g. "bel" matches "Bella"; null or empty
        /// shows all. Works on allFavorites, so an active gender filter is not kept.
        /// </summary>
        public void Search(string? value)
        {
            logger.LogTrace(TAG + ".Search", value);
            var data = string.IsNullOrEmpty(value)
                ? allFavorites
                : allFavorites.Where(x => x.Name.ToLower().Contains(value.ToLower()));

            Favorites = new MvxObservableCollection<FavoriteModel>(data);
        }

        /// <summary>
        /// Publishing AddFavoriteMessage lets this view model's own add handler put the restored
        /// item back into both lists.
        /// </summary>
        public async Task RestoreDeletedName()
        {
            logger.LogTrace(TAG + ".RestoreDeletedName", null);
            var result = await _favoriteRepository.Add(deletedFavorite.Entity);
            if (result)
            {
                messenger.Publish(new AddFavoriteMessage(this, deletedFavorite.Entity));
                deletedFavorite = null;
            }
            else
                ShowToast(LanguageKey.Error);
        }

        public void ShowSortOptions()
        {
            logger.LogTrace(TAG + ".ShowSortOptions", null);
            // The popup edits IsSelected on sortOptions; OnSubmit applies the selection and
            // OnCancel restores it.
            popupService.ShowRadioGroupPopup(
                GetTranslation(LanguageKey.SortBy),
                sortOptions,
                OnSubmit,
                OnCancel);
        }

        /// <summary>
        /// Replaces Favorites with a new sorted collection and leaves the passed list unchanged. If
        /// the stored sort type matches none of the four cases, Favorites is left as it was.
        /// </summary>
        private void SortNames(List<FavoriteModel> favorites)
        {
            logger.LogTrace(TAG + ".SortNames", null);
            switch (SettingsService.SelectedSortType)
            {
                case SortType.AZ:
                    // Sorts first by the position of the name's first character in
                    // Helper.Alphabet, then by full name, so names sharing a first letter fall
                    // back to ordinary string order.
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderBy(x => Helper.Alphabet.IndexOf(x.Name.FirstOrDefault().ToString())).ThenBy(x => x.Name)); break;
                case SortType.ZA:
                    // Reverses both keys of the A–Z ordering.
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderByDescending(x => Helper.Alphabet.IndexOf(x.Name.FirstOrDefault().ToString())).ThenByDescending(x => x.Name)); break;
                case SortType.CreatedDateAscending:
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderBy(x => x.Entity.Date)); break;
                case SortType.CreatedDateDescending:
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderByDescending(x => x.Entity.Date)); break;
            }
        }

        private void InitData()
        {
            logger.LogTrace(TAG + ".InitData", null);
            // The load runs on a thread-pool task, and Wait makes InitData return only after the
            // lists are rebuilt.
            Task.Run(async () =>
            {
                var favorites = await _favoriteRepository.GetAll();
                allFavorites = favorites.Select(x => new FavoriteModel(messenger, x))
                    .OrderByDescending(x => x.Entity.Date).ToList();

                SortNames(allFavorites);
                IsNoResults = Favorites.Count == 0;
            }).Wait();
        }

        #region Selected gender

        public RadioModel SelectedGender
        {
            // Defaults lazily to Male, selected, when nothing has been chosen.
            get => _selectedGender ??= new RadioModel(GetTranslation(LanguageKey.Common_MaleText), (int)Gender.Male, true);
            set
            {
                SetProperty(ref _selectedGender, value);
                // Keeps exactly the radio items whose value matches the new selection marked as
                // selected.
                foreach (var item in Genders)
                    item.IsSelected = item.Value == value.Value;
            }
        }
        private RadioModel? _selectedGender;

        /// <summary>
        /// Built once; each item's initial selection comes from SelectedGender, which defaults to
        /// Male on first access.
        /// </summary>
        public MvxObservableCollection<RadioModel> Genders => _genders ??= new MvxObservableCollection<RadioModel>
            {
                new(GetTranslation(LanguageKey.Common_MaleText), (int)Gender.Male, SelectedGender.Value == (int)Gender.Male),
                new(GetTranslation(LanguageKey.Common_FemaleText), (int)Gender.Female, SelectedGender.Value == (int)Gender.Female)
            };
        private MvxObservableCollection<RadioModel>? _genders;

        #endregion

        #region Dialog

        /// <summary>
        /// On submit sort by
        /// </summary>
        private void OnSubmit()
        {
            // Reads whichever option the popup left selected, stores it as the new sort type and
            // re-sorts the currently shown items, so an active filter or search stays applied.
            var item = sortOptions.FirstOrDefault(x => x.IsSelected);
            SettingsService.SelectedSortType = (SortType)item.Value;
            SortNames(Favorites.ToList());
        }

        /// <summary>
        /// On cancel
        /// </summary>
        private void OnCancel() => sortOptions.ForEach(x => x.IsSelected = x.Value == (int)SettingsService.SelectedSortType);

        #endregion

        #region Command properties

        public IMvxCommand AddCommand => _addCommand ??= new MvxCommand(() =>
        {
            logger.LogTrace(TAG + ".AddCommand", null);
            // Clearing the edit target makes the next save create a new favorite; the previously
            // selected gender is kept.
            FavoriteItemToEdit = null;
            Name = string.Empty;
            IsAddOrEditPanelVisible = true;
        });
        private IMvxCommand? _addCommand;

        public IMvxCommand HidePanelCommand => _hidePanelCommand ??= new MvxCommand(() =>
        {
            // Only hides the panel; unlike CancelCommand it leaves FavoriteItemToEdit set.
            IsAddOrEditPanelVisible = false;
        });
        private IMvxCommand? _hidePanelCommand;

        public IMvxCommand CancelCommand => _cancelCommand ??= new MvxCommand(() =>
        {
            logger.LogTrace(TAG + ".CancelCommand", null);
            FavoriteItemToEdit = null;
            IsAddOrEditPanelVisible = false;
        });
        private IMvxCommand? _cancelCommand;

        public IMvxAsyncCommand SaveCommand => _saveCommand ??= new MvxAsyncCommand(async () =>
        {
            logger.LogTrace(TAG + ".SaveCommand", null);
            // The save runs immediately only when TryShowAd returns false; the call to Execute is
            // not awaited.
            if (!TryShowAd())
                ProcessSaveCommand.Execute();
        });
        private IMvxAsyncCommand? _saveCommand;

        public IMvxAsyncCommand ProcessSaveCommand => _processSaveCommand ??= new MvxAsyncCommand(async () =>
        {
            logger.LogTrace(TAG + ".ProcessSaveCommand", null);
            try
            {
                // No edit target means a new favorite. Its AddFavoriteMessage is handled by this
                // view model's own subscription, which inserts and sorts it.
                if (FavoriteItemToEdit == null)
                {
                    var entity = new FavoriteEntity(new NameModel(Name, (Gender)SelectedGender.Value));
                    if (await _favoriteRepository.Add(entity))
                    {
                        IsAddOrEditPanelVisible = false;
                        messenger.Publish(new AddFavoriteMessage(this, entity));
                        ShowToast(LanguageKey.AddedToFavoritesSuccessfully);
                    }
                    else
                        ShowToast(LanguageKey.Error);
                    // The finally block still runs after this return, so HideLoading is called on
                    // both branches.
                    return;
                }

                // Both the display model and its entity are updated: the model for the bound list,
                // the entity for the repository.
                FavoriteItemToEdit.Name = Name;
                FavoriteItemToEdit.Entity.Name = Name;
                FavoriteItemToEdit.Gender = (Gender)SelectedGender.Value;
                FavoriteItemToEdit.Entity.Gender = (Gender)SelectedGender.Value;
                FavoriteItemToEdit.UpdateGenderIcon();

                if (await _favoriteRepository.Update(FavoriteItemToEdit.Entity))
                {
                    IsAddOrEditPanelVisible = false;
                    // After a successful update, the lists are reloaded from the repository and
                    // re-sorted.
                    InitData();
                    ShowToast(LanguageKey.EditedIndividuallySuccessfully);
                }
                else
                    ShowToast(LanguageKey.Error);
            }
            catch (Exception ex)
            {
                // Any failure in add or update is logged and shown as a generic error toast.
                Log.LogError(ex.Message, null);
                ShowToast(LanguageKey.Error);
            }
            finally
            {
                loaderService.HideLoading();
            }
        });
        private IMvxAsyncCommand? _processSaveCommand;

        #endregion

        #region Set Properties

        /// <summary>
        /// Null until the first load; every sort, filter and search replaces the whole collection
        /// rather than changing it in place.
        /// </summary>
        public MvxObservableCollection<FavoriteModel> Favorites
        {
            get => _favorites;
            set => SetProperty(ref _favorites, value);
        }
        private MvxObservableCollection<FavoriteModel>? _favorites;

        public bool IsAddOrEditPanelVisible
        {
            get => _isAddOrEditPanelVisible;
            set => SetProperty(ref _isAddOrEditPanelVisible, value);
        }
        private bool _isAddOrEditPanelVisible;

        public string? Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
        private string? _name;

        #endregion
    }
}
