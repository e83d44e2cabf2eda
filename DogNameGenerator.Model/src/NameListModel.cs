/*
 * A name list row that shows a heart icon for its favorite state and, when its commands run,
 * publishes favorite and copy messages with itself as sender.
 */
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;

namespace DogNameGenerator.Model
{
    public class NameListModel : BaseNameListModel
    {
        private readonly IMvxMessenger _messenger;
        private string _favoriteIcon;
        private IMvxCommand _favoriteCommand;
        private IMvxCommand _copyCommand;

        public NameListModel(IMvxMessenger messenger, string name, Gender gender, bool isFavorite) : base(name, gender)
        {
            _messenger = messenger;
            // The icon is set here from isFavorite; the model keeps no favorite flag of its own,
            // so later changes must go through SetIsFavorite.
            SetIsFavorite(isFavorite);
        }

        public string FavoriteIcon
        {
            get => _favoriteIcon;
            private set => SetProperty(ref _favoriteIcon, value);
        }

        public IMvxCommand FavoriteCommand => _favoriteCommand ??= new MvxCommand(() => _messenger.Publish(new FavoriteMessage(this)));

        public IMvxCommand CopyCommand => _copyCommand ??= new MvxCommand(() => _messenger.Publish(new CopyNameMessage(this)));

        public void SetIsFavorite(bool isFavorite) => FavoriteIcon = isFavorite ? "ic_heart_2" : "ic_heart_1";
    }
}
