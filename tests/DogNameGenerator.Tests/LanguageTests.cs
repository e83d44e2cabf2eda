/*
 * These tests check the language picked from the device culture at start. A Polish culture gives
 * the country code pl, names from the Polish data, and Polish toolbar and toast texts. Another
 * culture, here German, falls back to en and English texts.
 */
using Android;
using DogNameGenerator.Droid.Views;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using Xunit;
using Resource = DogNameGenerator.Droid.Resource;

namespace DogNameGenerator.Tests;

public class LanguageTests
{
    [Fact]
    public void PolishDeviceGetsPolishNamesAndTexts()
    {
        TestApp.Start(culture: "pl-PL");
        var page = TestApp.Page<GeneratorFragment>();
        TestApp.WaitFor(() => page.ViewModel.Result != null);

        Assert.Equal("pl", SettingsService.CountryCode);
        Assert.Contains(page.ViewModel.Result.Name, TestApp.Names("pl").Male);
        // Selecting the settings item is enough to change the toolbar title, which becomes the
        // last screen line.
        TestApp.Main.bottomNavigation.SelectedItemId = Resource.Id.action_settings;
        Assert.Equal("toolbar: Ustawienia", Device.Screen.Last());
        page.ViewModel.CopyCommand.Execute();
        Assert.Equal("toast: Skopiowano do schowka", Device.Screen.Last());
        // A single back press on main shows the exit hint instead of leaving.
        TestApp.Main.OnBackPressed();
        Assert.Equal("toast: Naciśnij ponownie wstecz, aby wyjść", Device.Screen.Last());
    }

    [Fact]
    public void EnglishDeviceGetsEnglishTexts()
    {
        TestApp.Start(culture: "de-DE");

        Assert.Equal("en", SettingsService.CountryCode);
        TestApp.Main.bottomNavigation.SelectedItemId = Resource.Id.action_settings;
        Assert.Equal("toolbar: Settings", Device.Screen.Last());
    }
}
