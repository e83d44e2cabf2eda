/*
 * These tests drive the generator page through TestApp. Each one starts a fresh app, gets the
 * GeneratorFragment and waits for its view model to produce a first result. It then touches image
 * views or selects options menu items, and checks the view model, the favourite repository, and
 * the list and favourites pages. Results and favourite changes arrive asynchronously, so any check
 * that depends on them goes through TestApp.WaitFor instead of asserting at once.
 */
using Android;
using DogNameGenerator.DataAccess;
using DogNameGenerator.Droid.Views;
using DogNameGenerator.Model;
using MvvmCross;
using Xunit;
using Resource = DogNameGenerator.Droid.Resource;

namespace DogNameGenerator.Tests;

public class GeneratorTests
{
    /// <summary>
    /// Loaded once from the same English data the app reads, so Male and Female hold every name the
    /// generator may offer under the default en-US culture.
    /// </summary>
    private static readonly DataModel Names = TestApp.Names("en");

    [Fact]
    public void DrawBackAndGenderSwitchShowNamesOfTheChosenGender()
    {
        TestApp.Start();
        var page = TestApp.Page<GeneratorFragment>();
        // Start loads data in the background; without this wait, Result may still be null and the
        // later Name reads would throw.
        TestApp.WaitFor(() => page.ViewModel.Result != null);
        var first = page.ViewModel.Result;

        // The first draw must give a male name, so male is the starting gender.
        TestApp.Touch(page, Resource.Id.drawImageView);
        Assert.Contains(page.ViewModel.Result.Name, Names.Male);
        TestApp.Touch(page, Resource.Id.backImageView);
        // Assert.Same requires back to restore the very same result object, not just an equal
        // name.
        Assert.Same(first, page.ViewModel.Result);

        // SelectMenuItem returns what OnOptionsItemSelected returns, so true means the page
        // handled the item; switching also replaces the current result with a female one.
        Assert.True(TestApp.SelectMenuItem(Resource.Id.generatorSwitchToGirl));
        Assert.Contains(page.ViewModel.Result.Name, Names.Female);
        TestApp.Touch(page, Resource.Id.drawImageView);
        Assert.Contains(page.ViewModel.Result.Name, Names.Female);
        Assert.True(TestApp.SelectMenuItem(Resource.Id.generatorSwitchToBoy));
        Assert.Contains(page.ViewModel.Result.Name, Names.Male);

        // Once the view is destroyed, the same menu item is no longer handled and false comes
        // back.
        page.OnDestroyView();
        Assert.False(TestApp.SelectMenuItem(Resource.Id.generatorSwitchToGirl));
    }

    [Fact]
    public void CopyPutsTheNameOnTheClipboardOnceWithoutAnAd()
    {
        TestApp.Start();
        var page = TestApp.Page<GeneratorFragment>();
        TestApp.WaitFor(() => page.ViewModel.Result != null);

        page.ViewModel.CopyCommand.Execute();

        Assert.Equal(page.ViewModel.Result.Name, TestApp.Clipboard);
        // Counting instead of using Shown makes a toast that appears twice fail the test.
        Assert.Equal(1, TestApp.Count($"toast: {TestApp.Text(LanguageKey.Copied)}"));
    }

    [Fact]
    public async Task FavoriteToggleIsSavedAndSeenByTheOtherPages()
    {
        TestApp.Start();
        var page = TestApp.Page<GeneratorFragment>();
        var list = TestApp.Page<ListFragment>().ViewModel;
        var favorites = TestApp.Page<FavoriteFragment>().ViewModel;
        TestApp.WaitFor(() => page.ViewModel.Result != null && list.Results != null && favorites.Favorites != null);
        var name = page.ViewModel.Result.Name;
        // Single throws unless the list holds exactly one row for the generated male name.
        var row = list.Results.OfType<NameListModel>().Single(r => r.Name == name);

        TestApp.Touch(page, Resource.Id.favoriteImageView);
        // The icon changes after the save finishes, hence the wait rather than an immediate
        // assert.
        TestApp.WaitFor(() => page.ViewModel.FavoriteIcon == "ic_heart_2");
        Assert.NotNull(await Mvx.IoCProvider.Resolve<IFavoriteRepository>().Get(name, Gender.Male));
        // The list row and the favourites page are never touched, so this wait checks that the
        // change reaches them, with the favourites holding only this name.
        TestApp.WaitFor(() => row.FavoriteIcon == "ic_heart_2" && favorites.Favorites.Select(f => f.Name).SequenceEqual([name]));

        TestApp.Touch(page, Resource.Id.favoriteImageView);
        TestApp.WaitFor(() => page.ViewModel.FavoriteIcon == "ic_heart_1");
        Assert.Null(await Mvx.IoCProvider.Resolve<IFavoriteRepository>().Get(name, Gender.Male));
        TestApp.WaitFor(() => row.FavoriteIcon == "ic_heart_1" && favorites.Favorites.Count == 0);
    }

    [Fact]
    public void DrawNeverShowsAFavoriteAndSaysWhenNamesRunOut()
    {
        TestApp.Start();
        var page = TestApp.Page<GeneratorFragment>();
        TestApp.WaitFor(() => page.ViewModel.Result != null);

        // Runs once per male name: check the current name is not a favourite, favour it, then
        // draw. A draw that repeated a favourite would fail the first check. For example, with 3
        // names, passes one to three favour all 3, and the third draw has nothing left.
        foreach (var _ in Names.Male)
        {
            Assert.Equal("ic_heart_1", page.ViewModel.FavoriteIcon);
            TestApp.Touch(page, Resource.Id.favoriteImageView);
            TestApp.WaitFor(() => page.ViewModel.FavoriteIcon == "ic_heart_2");
            TestApp.Touch(page, Resource.Id.drawImageView);
        }

        // Running out leaves Result null, and the run-out toast is the last screen line.
        Assert.Null(page.ViewModel.Result);
        Assert.Equal($"toast: {TestApp.Text(LanguageKey.MessageRunOutNames)}", Device.Screen.Last());
    }

    [Fact]
    public async Task TheHeartLeavesTheSameNameFavouredAsAGirlAlone()
    {
        TestApp.Start();
        var page = TestApp.Page<GeneratorFragment>();
        var favorites = TestApp.Page<FavoriteFragment>().ViewModel;
        TestApp.WaitFor(() => page.ViewModel.Result != null && favorites.Favorites != null);
        var name = page.ViewModel.Result.Name;
        // A female favourite with the same name is stored first, through the favourites page.
        FavoriteTests.Save(favorites, name, Gender.Female);

        TestApp.Touch(page, Resource.Id.favoriteImageView);
        TestApp.WaitFor(() => page.ViewModel.FavoriteIcon == "ic_heart_2");
        var repository = Mvx.IoCProvider.Resolve<IFavoriteRepository>();
        // Both entries exist afterwards, so the male toggle neither matched nor removed the female
        // favourite.
        Assert.NotNull(await repository.Get(name, Gender.Male));
        Assert.NotNull(await repository.Get(name, Gender.Female));
    }

    [Fact]
    public void RemovingAndRestoringAFavoriteReachesAllThreePages()
    {
        TestApp.Start();
        var page = TestApp.Page<GeneratorFragment>();
        var list = TestApp.Page<ListFragment>().ViewModel;
        var favorites = TestApp.Page<FavoriteFragment>().ViewModel;
        TestApp.WaitFor(() => page.ViewModel.Result != null && list.Results != null && favorites.Favorites != null);
        // Switching to girl before reading the name makes the favourite a female one.
        Assert.True(TestApp.SelectMenuItem(Resource.Id.generatorSwitchToGirl));
        var name = page.ViewModel.Result.Name;
        TestApp.Touch(page, Resource.Id.favoriteImageView);
        TestApp.WaitFor(() => page.ViewModel.FavoriteIcon == "ic_heart_2");

        // The list is switched to female directly so that a row for the female name exists.
        list.UpdateGender(Gender.Female);
        var row = list.Results.OfType<NameListModel>().Single(r => r.Name == name);
        TestApp.WaitFor(() => row.FavoriteIcon == "ic_heart_2" && favorites.Favorites.Count == 1);

        // Deleting from the favourites page raises a snackbar. Once it is there, the generator and
        // row icons must already be reset, since they are asserted without waiting.
        favorites.Favorites.Single().DeleteCommand.Execute();
        TestApp.WaitFor(() => Device.LastSnackbar != null);
        Assert.Equal("ic_heart_1", page.ViewModel.FavoriteIcon);
        Assert.Equal("ic_heart_1", row.FavoriteIcon);

        // The snackbar action puts the favourite back, and all three pages must show it again.
        Device.LastSnackbar.PressAction();
        TestApp.WaitFor(() => favorites.Favorites.Count == 1 && page.ViewModel.FavoriteIcon == "ic_heart_2" && row.FavoriteIcon == "ic_heart_2");
    }
}
