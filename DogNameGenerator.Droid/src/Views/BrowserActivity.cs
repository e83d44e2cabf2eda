/*
 * Portrait, single-top activity that shows the privacy policy page in a WebView, with the
 * translated privacyPolicy text as its title and a back arrow.
 */
using Android.Graphics;
using Android.OS;
using DogNameGenerator.Core.ViewModels;
using CheeseBind;
using Android.Webkit;
using AndroidX.Core.Content;
using Android.Content.PM;
using DogNameGenerator.Model;

namespace DogNameGenerator.Droid.Views;

[Android.App.Activity(Theme = "@style/BrowserTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
public class BrowserActivity : BaseActivity<BrowserViewModel>
{
    [BindView(Resource.Id.webView)]
    private WebView webView;

    protected override void OnCreate(Bundle bundle)
    {
        base.OnCreate(bundle);

        SetContentView(Resource.Layout.browserPage);
        // Bind runs after SetContentView so the webView field can be found in the inflated layout.
        Cheeseknife.Bind(this);

        SetToolbar(ViewModel.GetTranslation(LanguageKey.privacyPolicy), true, new Color(ContextCompat.GetColor(this, Resource.Color.primaryColor)));

        webView.LoadUrl("https://www.app-publisher.example/apps/dog-name-generator/privacy-policy.html");
        // A plain WebViewClient keeps link navigation inside this WebView.
        webView.SetWebViewClient(new WebViewClient());
    }
}
