/*
 * These tests follow the first screens after start. On a first run, PrivacyActivity sits over
 * UpdateActivity. Continuing needs the policy tick, then saves the confirmation and leaves main as
 * the only activity. The policy link opens a BrowserActivity on the policy page, and back returns
 * to privacy.
 */
using Android;
using Android.Webkit;
using Resource = DogNameGenerator.Droid.Resource;
using DogNameGenerator.Droid.Views;
using DogNameGenerator.Model;
using DogNameGenerator.Service;
using Xunit;

namespace DogNameGenerator.Tests;

public class StartTests
{
    [Fact]
    public void FirstRunShowsPrivacyOverTheStartScreen()
    {
        TestApp.Start(privacyConfirmed: false);

        // The country code is already en while privacy is still unconfirmed.
        Assert.Equal([typeof(UpdateActivity), typeof(PrivacyActivity)], Device.Activities.Select(a => a.GetType()));
        Assert.Equal("en", SettingsService.CountryCode);
    }

    [Fact]
    public void ConfirmedPrivacyGoesToMainWithNothingBelow()
    {
        TestApp.Start();

        Assert.IsType<MainActivity>(Assert.Single(Device.Activities));
    }

    [Fact]
    public async Task PrivacyNeedsTheTickThenSavesAndShowsMain()
    {
        TestApp.Start(privacyConfirmed: false);
        var privacy = (PrivacyActivity)Device.Current;

        // Without the tick, continue only shows a toast; it neither moves on nor saves.
        await privacy.ViewModel.ContinueCommand.ExecuteAsync();
        Assert.True(TestApp.Shown($"toast: {privacy.ViewModel.GetTranslation(LanguageKey.PrivacyConfirmToast)}"));
        Assert.Same(privacy, Device.Current);
        Assert.False(SettingsService.IsPrivacyConfirmed);

        privacy.ViewModel.IsPrivacyPolicyConfirmed = true;
        await privacy.ViewModel.ContinueCommand.ExecuteAsync();
        Assert.True(SettingsService.IsPrivacyConfirmed);
        // Once confirmed, main replaces both the privacy and start screens.
        Assert.IsType<MainActivity>(Assert.Single(Device.Activities));
    }

    [Fact]
    public async Task PolicyLinkOpensThePolicyPage()
    {
        TestApp.Start(privacyConfirmed: false);
        var privacy = (PrivacyActivity)Device.Current;

        await privacy.ViewModel.ShowPrivacyPolicyCommand.ExecuteAsync();

        var browser = Assert.IsType<BrowserActivity>(Device.Current);
        Assert.EndsWith("/privacy-policy.html", browser.FindViewById<WebView>(Resource.Id.webView).Url);
        Assert.True(TestApp.Shown($"toolbar: {browser.ViewModel.GetTranslation(LanguageKey.privacyPolicy)}"));
        // Back from the browser returns to the same privacy activity.
        browser.OnBackPressed();
        Assert.Same(privacy, Device.Current);
    }
}
