/*
 * Drives the favourites screen end to end through the test app. Each test starts the app, brings
 * up the favourites page through bottom navigation, and works its FavoriteViewModel and views,
 * checking the repository resolved from Mvx.IoCProvider. Saves and deletes finish asynchronously,
 * so the helpers poll with TestApp.WaitFor until the list or the shown snackbar text matches.
 * Sorting goes through the filter menu item and the last dialog Device holds, and filtering goes
 * through the gender chips and the search view in the options menu.
 */
using Android;
using AndroidX.AppCompat.Widget;
using Android.Content;
using DogNameGenerator.Core.ViewModels;
using DogNameGenerator.DataAccess;
using DogNameGenerator.Droid.Views;
using DogNameGenerator.Example;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using Google.Android.Material.Chip;
using MvvmCross;
using Xunit;
using Resource = DogNameGenerator.Droid.Resource;

namespace DogNameGenerator.Tests;

public class FavoriteTests
{
    /// <summary>
    /// Starts a fresh app before opening the page, while the restart test calls Open alone after
    /// Phone.Start so it sees what was saved earlier.
    /// </summary>
    private static FavoriteViewModel StartWith(params (string Name, Gender Gender)[] names)
    {
        TestApp.Start();
        return Open(names);
    }

    private static FavoriteViewModel Open(params (string Name, Gender Gender)[] names)
    {
        // Selecting this bottom-navigation item brings up the page whose FavoriteFragment is read
        // next.
        TestApp.Main.bottomNavigation.SelectedItemId = Resource.Id.action_unisex;
        var favorites = TestApp.Page<FavoriteFragment>().ViewModel;
        // Favorites is null until the view model has loaded, and rows are saved only after it is
        // set.
        TestApp.WaitFor(() => favorites.Favorites != null);
        foreach (var (name, gender) in names)
            Save(favorites, name, gender);
        return favorites;
    }

    internal static void Save(FavoriteViewModel favorites, string name, Gender gender)
    {
        favorites.Name = name;
        // Picks the gender entry whose Value equals the enum's int, and Single throws if none or
        // several match.
        favorites.SelectedGender = favorites.Genders.Single(g => g.Value == (int)gender);
        favorites.SaveCommand.Execute();
        // Waits until the panel closes and the name is listed, which also covers an edit that
        // renames a row.
        TestApp.WaitFor(() => !favorites.IsAddOrEditPanelVisible && favorites.Favorites.Any(f => f.Name == name));
    }

    private static IEnumerable<string> Shown(FavoriteViewModel favorites) => favorites.Favorites.Select(f => f.Name);

    /// <summary>
    /// option is the list index clicked in the dialog, given as a SortType cast, and button picks
    /// Positive to apply or Negative to cancel.
    /// </summary>
    private static void Sort(int option, DialogButtonType button)
    {
        Assert.True(TestApp.SelectMenuItem(Resource.Id.action_filter));
        Device.LastDialog.ClickItem(option);
        Device.LastDialog.GetButton((int)button).PerformClick();
    }

    [Fact]
    public async Task AddEditDeleteWithUndoAndCopy()
    {
        var favorites = StartWith();
        var repository = Mvx.IoCProvider.Resolve<IFavoriteRepository>();

        favorites.AddCommand.Execute();
        Assert.True(favorites.IsAddOrEditPanelVisible);
        Save(favorites, "Zorro", Gender.Female);
        Assert.NotNull(await repository.Get("Zorro", Gender.Female));

        var row = favorites.Favorites.Single();
        row.EditCommand.Execute();
        Assert.Equal("Zorro", favorites.Name);
        Save(favorites, "Zara", Gender.Male);
        Assert.Null(await repository.Get("Zorro", Gender.Female));
        // Editing keeps the row's Id, so the rename updates the stored row instead of adding one.
        Assert.Equal(row.Entity.Id, (await repository.Get("Zara", Gender.Male)).Id);

        favorites.AddCommand.Execute();
        Save(favorites, "Max", Gender.Male);
        Assert.Equal(["Max", "Zara"], Shown(favorites));
        Assert.NotNull(await repository.Get("Zara", Gender.Male));
        favorites.Favorites[0].DeleteCommand.Execute();
        // Deletion is confirmed by the snackbar text, made from the localised RemovedFromFavorites
        // and Undo texts around the removed name.
        TestApp.WaitFor(() => TestApp.Shown($"snackbar: {TestApp.Text(LanguageKey.RemovedFromFavorites)}: Max | {TestApp.Text(LanguageKey.Undo)}"));

        favorites.Favorites.Single().CopyCommand.Execute();
        Assert.Equal("Zara", TestApp.Clipboard);

        favorites.Favorites.Single().DeleteCommand.Execute();
        TestApp.WaitFor(() => TestApp.Shown($"snackbar: {TestApp.Text(LanguageKey.RemovedFromFavorites)}: Zara | {TestApp.Text(LanguageKey.Undo)}"));
        Assert.Empty(favorites.Favorites);
        Assert.Null(await repository.Get("Zara", Gender.Male));

        // Pressing the snackbar action (Undo) must put Zara back in both the list and the
        // repository.
        Device.LastSnackbar.PressAction();
        TestApp.WaitFor(() => Shown(favorites).SequenceEqual(["Zara"]));
        Assert.NotNull(await repository.Get("Zara", Gender.Male));
    }

    [Fact]
    public async Task AfterARestartAnEditedFavouriteCanBeDeleted()
    {
        StartWith(("Bruno", Gender.Male));
        Phone.Start();
        // No names are passed here, so the single row waited for must be the Bruno saved before
        // Phone.Start.
        var favorites = Open();
        TestApp.WaitFor(() => favorites.Favorites.Count == 1);

        favorites.Favorites.Single().EditCommand.Execute();
        Save(favorites, "Brutus", Gender.Male);
        // The row deleted is the renamed one, so the repository must hold no Brutus afterwards.
        favorites.Favorites.Single().DeleteCommand.Execute();
        TestApp.WaitFor(() => TestApp.Shown($"snackbar: {TestApp.Text(LanguageKey.RemovedFromFavorites)}: Brutus | {TestApp.Text(LanguageKey.Undo)}"));
        Assert.Null(await Mvx.IoCProvider.Resolve<IFavoriteRepository>().Get("Brutus", Gender.Male));
    }

    [Fact]
    public void SortDialogSavesTheChosenOrderAndCancelKeepsIt()
    {
        var favorites = StartWith(("Bella", Gender.Female), ("Ace", Gender.Male), ("Coco", Gender.Female));
        // Saved as Bella, Ace, Coco and listed newest first.
        Assert.Equal(["Coco", "Ace", "Bella"], Shown(favorites));

        Sort((int)SortType.AZ, DialogButtonType.Positive);
        Assert.Equal(["Ace", "Bella", "Coco"], Shown(favorites));
        Assert.Equal(SortType.AZ, SettingsService.SelectedSortType);

        // The Negative button cancels, so both the list and the saved sort type stay AZ.
        Sort((int)SortType.ZA, DialogButtonType.Negative);
        Assert.Equal(["Ace", "Bella", "Coco"], Shown(favorites));
        Assert.Equal(SortType.AZ, SettingsService.SelectedSortType);

        Sort((int)SortType.CreatedDateAscending, DialogButtonType.Positive);
        // Ascending creation date gives the save order back: Bella, Ace, Coco.
        Assert.Equal(["Bella", "Ace", "Coco"], Shown(favorites));
        Sort((int)SortType.ZA, DialogButtonType.Positive);
        Assert.Equal(["Coco", "Bella", "Ace"], Shown(favorites));
    }

    [Fact]
    public void GenderChipsAndSearchFilterTheList()
    {
        var favorites = StartWith(("Bella", Gender.Female), ("Ace", Gender.Male), ("Abby", Gender.Female));
        var chips = TestApp.Page<FavoriteFragment>().View.FindViewById<ChipGroup>(Resource.Id.chipGroup);
        // The chip at index 1 is expected to be Female, checked against its localised label.
        var female = (Chip)chips.GetChildAt(1);
        Assert.Equal(TestApp.Text(LanguageKey.Female), female.Text);

        female.Checked = true;
        // Ordered before comparing so the check holds under whatever sort order is selected.
        Assert.Equal(["Abby", "Bella"], Shown(favorites).Order());
        female.Checked = false;
        Assert.Equal(3, favorites.Favorites.Count);

        var search = (SearchView)TestApp.Main.OptionsMenu.FindItem(Resource.Id.action_search).ActionView;
        // "AB" keeps only Abby, whose text has "Ab", so the match must ignore case.
        search.SetQuery("AB", false);
        Assert.Equal(["Abby"], Shown(favorites));
        // An empty query brings back all three rows.
        search.SetQuery("", false);
        Assert.Equal(3, favorites.Favorites.Count);
    }
}
