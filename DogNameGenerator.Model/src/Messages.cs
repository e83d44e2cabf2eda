/*
 * Messenger messages for copy, edit, favorite, add and remove. The add and remove messages carry
 * the FavoriteEntity concerned, and the remove message also carries an IsRemoveFromFavorite flag,
 * which FavoriteModel's DeleteCommand sets.
 */
using MvvmCross.Plugin.Messenger;

namespace DogNameGenerator.Model
{
    public class CopyNameMessage(object sender) : MvxMessage(sender)
    {
    }

    public class EditFavoriteItemMessage(object sender) : MvxMessage(sender)
    {
    }

    public class FavoriteMessage(object sender) : MvxMessage(sender)
    {
    }

    public class AddFavoriteMessage(object sender, FavoriteEntity entity) : MvxMessage(sender)
    {
        public FavoriteEntity Entity { get; } = entity;
    }

    public class RemoveFavoriteMessage(object sender, FavoriteEntity entity) : MvxMessage(sender)
    {
        public FavoriteEntity Entity { get; } = entity;

        public bool IsRemoveFromFavorite { get; set; }
    }
}
