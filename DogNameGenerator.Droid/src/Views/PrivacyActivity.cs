/*
 * Shows the privacy screen for PrivacyViewModel: it sets DoubleClickToCloseView before
 * base.OnCreate runs, then inflates the privacy layout and binds its views.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using CheeseBind;
using DogNameGenerator.Core.ViewModels;

namespace DogNameGenerator.Droid.Views;

[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
public class PrivacyActivity : BaseActivity<PrivacyViewModel>
{
    protected override void OnCreate(Bundle? bundle)
    {
        DoubleClickToCloseView = true;
        
        base.OnCreate(bundle);
        SetContentView(Resource.Layout.activity_privacy);
        Cheeseknife.Bind(this);
    }
}
