/*
 * Wraps a stored FavoriteEntity for display: it copies the entity's name and gender into notifying
 * properties and picks a gender icon. Its commands do no work themselves; they publish copy, edit
 * and remove messages carrying this model, for a subscriber elsewhere to act on.
 */
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace DogNameGenerator.Model
{
    public class FavoriteModel : MvxNotifyPropertyChanged
    {
        private readonly IMvxMessenger _messenger;
        private string _name;
        private Gender _gender;
        private string _genderIcon;
        private IMvxCommand _copyCommand;
        private IMvxCommand _editCommand;
        private IMvxCommand _deleteCommand;

        /// <summary>
        /// Name and Gender are copies, so later edits to them leave Entity unchanged.
        /// </summary>
        public FavoriteModel(IMvxMessenger messenger, FavoriteEntity entity)
        {
            _messenger = messenger;
            Entity = entity;
            Name = entity.Name;
            Gender = entity.Gender;
            UpdateGenderIcon();
        }

        public FavoriteEntity Entity { get; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public Gender Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public string GenderIcon
        {
            get => _genderIcon;
            private set => SetProperty(ref _genderIcon, value);
        }

        /// <summary>
        /// Each command is created on first read and then reused.
        /// </summary>
        public IMvxCommand CopyCommand => _copyCommand ??= new MvxCommand(() => _messenger.Publish(new CopyNameMessage(this)));

        public IMvxCommand EditCommand => _editCommand ??= new MvxCommand(() => _messenger.Publish(new EditFavoriteItemMessage(this)));

        public IMvxCommand DeleteCommand => _deleteCommand ??= new MvxCommand(() =>
            _messenger.Publish(new RemoveFavoriteMessage(this, Entity) { IsRemoveFromFavorite = true }));

        /// <summary>
        /// Setting Gender does not refresh the icon, so call this after changing it.
        /// </summary>
        public void UpdateGenderIcon() => GenderIcon = Gender == Gender.Male ? "ic_male" : "ic_female";
    }
}
