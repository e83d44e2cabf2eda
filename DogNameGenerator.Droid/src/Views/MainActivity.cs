/*
 * Hosts the four-page main screen: a ViewPager whose pages follow the bottom navigation, plus a
 * banner ad and a consent check. Navigation taps move the pager, and page changes set the toolbar
 * title, reveal that page's list with its layout animation and check the matching navigation item,
 * so both controls stay in step whichever one the user touches. OnCreate publishes the activity
 * through the static Instance only after binding, consent and banner setup.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.ViewPager.Widget;
using CheeseBind;
using DogNameGenerator.Core.ViewModels;
using DogNameGenerator.Droid.Common;
using DogNameGenerator.Droid.Listeners;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Navigation;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using View = Android.Views.View;

namespace DogNameGenerator.Droid.Views;

[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
public class MainActivity : BaseActivity<MainViewModel>, NavigationBarView.IOnItemSelectedListener, ViewPager.IOnPageChangeListener
{
    private AdView? adView;

    [BindView(Resource.Id.viewpager)] private ViewPager viewPager;
    [BindView(Resource.Id.bottom_navigation)] public BottomNavigationView bottomNavigation;
    [BindView(Resource.Id.coordinator_layout)] public CoordinatorLayout coordinatorLayout;

    [BindView(Resource.Id.bannerContainer)] private Android.Widget.FrameLayout bannerContainer;

    public static MainActivity? Instance { get; set; }
    public ConsentManager? ConsentManager { get; set; }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        DoubleClickToCloseView = true;
        OverridePendingTransition(Resource.Animation.animate_fade_enter, Resource.Animation.animate_fade_exit);
        base.OnCreate(savedInstanceState);
        SetContentView(Resource.Layout.activity_main);
        // Binding must follow SetContentView, since the bound fields are looked up in the layout
        // it inflates.
        Cheeseknife.Bind(this);

        ViewModel.ShowInitialViewModelsCommand.Execute();

        // Keeps up to four pages on each side of the current one alive, so none of the four pages
        // is torn down as the user moves between them.
        viewPager.OffscreenPageLimit = 4;
        viewPager.AddOnPageChangeListener(this);

        bottomNavigation.SetOnItemSelectedListener(this);

        ConsentManager = new ConsentManager(this);
        ConsentManager.RequestConsentInfoUpdate();

        SetBannerAd(bannerContainer, ref adView);

        Instance = this;
    }

    public override void OnBackPressed()
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnBackPressed)}");

        // Back first closes the favourites add-or-edit panel if it is open; only a press with the
        // panel closed reaches the base behaviour.
        if (FavoriteFragment.Instance.ViewModel.IsAddOrEditPanelVisible)
        {
            FavoriteFragment.Instance.ViewModel.IsAddOrEditPanelVisible = false;
            return;
        }

        base.OnBackPressed();
    }

    public bool OnNavigationItemSelected(IMenuItem menuItem)
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnNavigationItemSelected)}", [menuItem.ItemId.ToString()]);

        // Maps the four navigation items to pages 0 to 3, with smooth scrolling turned off; an
        // unknown id leaves the page unchanged but still returns true, so the item is shown as
        // selected.
        switch (menuItem.ItemId)
        {
            case Resource.Id.action_male:
                viewPager.SetCurrentItem(0, false);
                break;
            case Resource.Id.action_female:
                viewPager.SetCurrentItem(1, false);
                break;
            case Resource.Id.action_unisex:
                viewPager.SetCurrentItem(2, false);
                break;
            case Resource.Id.action_settings:
                viewPager.SetCurrentItem(3, false);
                break;
        }

        return true;
    }

    public void OnPageScrollStateChanged(int state)
    {
    }

    public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
    {
    }

    public void OnPageSelected(int position)
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnPageSelected)}", [position]);

        // Each page sets its toolbar title; pages 1 to 3 also show their fragment's list when it
        // is not visible and start its layout animation only in that case, so returning to a page
        // does not replay it.
        switch (position)
        {
            case 0:
                SetToolbar(ViewModel.GetTranslation(Model.LanguageKey.MainActivity_Title), false);
                break;
            case 1:
                SetToolbar("A - Z", false);
                if (ListFragment.Instance.recyclerView.Visibility != ViewStates.Visible)
                {
                    ListFragment.Instance.recyclerView.Visibility = ViewStates.Visible;
                    ListFragment.Instance.recyclerView.ScheduleLayoutAnimation();
                }

                break;
            case 2:
                SetToolbar(ViewModel.GetTranslation(Model.LanguageKey.MainActivity_NavigationItem_Favorite), false);
                if (FavoriteFragment.Instance.recyclerView.Visibility != ViewStates.Visible)
                {
                    FavoriteFragment.Instance.recyclerView.Visibility = ViewStates.Visible;
                    FavoriteFragment.Instance.recyclerView.ScheduleLayoutAnimation();
                }

                break;
            case 3:
                SetToolbar(ViewModel.GetTranslation(Model.LanguageKey.MainActivity_NavigationItem_Settings), false);
                if (SettingsFragment.Instance.recyclerView.Visibility != ViewStates.Visible)
                {
                    SettingsFragment.Instance.recyclerView.Visibility = ViewStates.Visible;
                    SettingsFragment.Instance.recyclerView.ScheduleLayoutAnimation();
                }

                break;
        }

        // Checks the navigation item at the same index, which keeps the bar in step after a swipe;
        // position must stay within the menu's item count.
        bottomNavigation.Menu.GetItem(position).SetChecked(true);
    }

    /// <summary>
    /// Creates the banner, adds it to the container, sizes it, attaches the listener and starts
    /// loading with the shared consent-aware request; the new view is written back through ref into
    /// the caller's field.
    /// </summary>
    protected void SetBannerAd(Android.Widget.FrameLayout bannerContainer, ref AdView? adView)
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(SetBannerAd)}");

        adView = new AdView(this);
        adView.AdUnitId = "ca-app-pub-0000000000000000/0000000000";

        bannerContainer.AddView(adView);
        adView.AdSize = AndroidHelper.GetAdSize(this);

        adView.AdListener = new BannerAdListener(adView, this);

        adView.LoadAd(BaseAdManager.GetAdRequest());
    }
}
