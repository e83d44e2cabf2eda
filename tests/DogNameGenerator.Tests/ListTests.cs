/*
 * These tests cover the list page: the order of its rows, the ad rows, letter chips that filter by
 * first letter, gender switching, and the favourite and copy commands on each row. Chips are read
 * straight from the fragment's ChipGroup, while rows come from the view model's Results.
 */
using Android.Views;
using DogNameGenerator.Core;
using DogNameGenerator.Droid.Views;
using DogNameGenerator.Model;
using Google.Android.Material.Chip;
using Xunit;
using Resource = DogNameGenerator.Droid.Resource;

namespace DogNameGenerator.Tests;

public class ListTests
{
    private static readonly DataModel Names = TestApp.Names("en");

    /// <summary>
    /// Builds a new list from the group's current children on each call, so a wait on its Count
    /// sees chips added later.
    /// </summary>
    private static List<Chip> Chips(ListFragment page)
    {
        var group = page.View.FindViewById<ChipGroup>(Resource.Id.chipGroup);
        return Enumerable.Range(0, group.ChildCount).Select(i => (Chip)group.GetChildAt(i)).ToList();
    }

    [Fact]
    public void NamesOfOneGenderInAlphabetOrderWithAnAdRowAfterEvery30()
    {
        TestApp.Start();
        var list = TestApp.Page<ListFragment>().ViewModel;
        TestApp.WaitFor(() => list.Results != null);

        var rows = list.Results.ToList();
        // One ad row per full 30 names, using integer division. For example, 65 names give 65 + 2
        // = 67 rows.
        Assert.Equal(Names.Male.Count + Names.Male.Count / 30, rows.Count);
        // (i + 1) % 31 == 0 picks the zero-based indexes 30, 61 and so on, each following a block
        // of 30 names.
        Assert.All(rows.Where((row, i) => (i + 1) % 31 == 0), row => Assert.IsType<AdModel>(row));
        var names = rows.OfType<NameListModel>().ToList();
        // Both sides are sorted, so this checks that each male name appears exactly once, whatever
        // the order.
        Assert.Equal(Names.Male.Order(), names.Select(n => n.Name).Order());
        // OrderBy is stable, so equality means the rows are already sorted by their first letter's
        // position in Helper.Alphabet. Order within one letter is not checked.
        Assert.Equal(names.OrderBy(n => Helper.Alphabet.IndexOf(n.Name[..1])), names);
    }

    [Fact]
    public void LetterChipsFilterAndGenderSwitchHidesMissingLetters()
    {
        TestApp.Start();
        var page = TestApp.Page<ListFragment>();
        TestApp.WaitFor(() => Chips(page).Count > 0);
        var chips = Chips(page);
        // There is one chip per distinct first letter of the male names, in alphabet order.
        Assert.Equal(Names.Male.Select(n => n[..1]).Distinct().OrderBy(Helper.Alphabet.IndexOf), chips.Select(c => c.Text));

        // Checking a chip filters Results at once, without a wait.
        chips[1].Checked = true;
        Assert.All(page.ViewModel.Results, row => Assert.StartsWith(chips[1].Text, row.Name));
        // Unchecking the chip restores every male name.
        chips[1].Checked = false;
        Assert.Equal(Names.Male.Count, page.ViewModel.Results.OfType<NameListModel>().Count());

        // After switching to the female tab and then to girl, the same chip objects stay in place.
        // Chips for letters with no female name become Gone, and at least one of them must be
        // Gone.
        TestApp.Main.bottomNavigation.SelectedItemId = Resource.Id.action_female;
        Assert.True(TestApp.SelectMenuItem(Resource.Id.generatorSwitchToGirl));
        Assert.All(page.ViewModel.Results.OfType<NameListModel>(), row => Assert.Equal(Gender.Female, row.Gender));
        Assert.All(chips, chip => Assert.Equal(Names.Female.Any(n => n.StartsWith(chip.Text)) ? ViewStates.Visible : ViewStates.Gone, chip.Visibility));
        Assert.Contains(chips, chip => chip.Visibility == ViewStates.Gone);
    }

    [Fact]
    public void RowFavoriteTogglesAndCopyCopies()
    {
        TestApp.Start();
        var list = TestApp.Page<ListFragment>().ViewModel;
        var favorites = TestApp.Page<FavoriteFragment>().ViewModel;
        TestApp.WaitFor(() => list.Results != null && favorites.Favorites != null);
        var row = list.Results.OfType<NameListModel>().First();

        row.FavoriteCommand.Execute();
        TestApp.WaitFor(() => row.FavoriteIcon == "ic_heart_2");
        TestApp.WaitFor(() => favorites.Favorites.Select(f => f.Name).SequenceEqual([row.Name]));
        // Toasts are checked with Shown inside a wait because they may appear after the icon
        // changes.
        TestApp.WaitFor(() => TestApp.Shown($"toast: {TestApp.Text(LanguageKey.ListFavoriteToastAdded)}"));

        row.FavoriteCommand.Execute();
        TestApp.WaitFor(() => row.FavoriteIcon == "ic_heart_1");
        TestApp.WaitFor(() => favorites.Favorites.Count == 0);
        TestApp.WaitFor(() => TestApp.Shown($"toast: {TestApp.Text(LanguageKey.ListFavoriteToastRemoved)}"));

        row.CopyCommand.Execute();
        Assert.Equal(row.Name, TestApp.Clipboard);
        Assert.Equal($"toast: {TestApp.Text(LanguageKey.ListCopy)}", Android.Device.Screen.Last());
    }
}
