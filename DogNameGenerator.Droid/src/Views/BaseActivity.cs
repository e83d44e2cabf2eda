/*
 * Base for MvvmCross activities. It initializes MAUI's platform layer for each activity and shares
 * toolbar, menu-icon and list helpers. The toolbar's home button is routed through OnBackPressed,
 * which either goes back normally or, when DoubleClickToCloseView is set, needs a second press
 * within two seconds to finish the activity. The helpers log through BaseViewModel's logger.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using DogNameGenerator.Core.ViewModels;
using Google.Android.Material.AppBar;
using Microsoft.Extensions.Logging;
using MvvmCross.Platforms.Android.Views;
using System;
using System.Threading.Tasks;

namespace DogNameGenerator.Droid.Views;

public abstract class BaseActivity<T> : MvxActivity<T> where T : class, MvvmCross.ViewModels.IMvxViewModel
{
    public BaseViewModel BaseViewModel => ViewModel as BaseViewModel;
    public bool DoubleClickToCloseView { get; set; }
    public string TAG => GetType().Name;

    private bool _doubleBackToExitPressedOnce = false;

    protected override void OnCreate(Bundle? bundle)
    {
        base.OnCreate(bundle);
        // Platform.Init runs after base.OnCreate, so Platform.CurrentActivity, which other classes
        // read, can resolve to this activity.
        Microsoft.Maui.ApplicationModel.Platform.Init(this, bundle);
    }

    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        BaseViewModel.logger.LogTrace(TAG + ".OnOptionsItemSelected", item.ItemId.ToString());

        // The toolbar's up arrow arrives as Android.Resource.Id.Home and is handled as a back
        // press, so the double-press rule applies to it too.
        if (item.ItemId == Android.Resource.Id.Home)
        {
            OnBackPressed();
            return true;
        }

        return base.OnOptionsItemSelected(item);
    }

    public override void OnBackPressed()
    {
        BaseViewModel.logger.LogTrace(TAG + ".OnBackPressed");

        if (DoubleClickToCloseView)
        {
            DoubleClickToClose();
        }
        else
        {
            base.OnBackPressed();
        }
    }

    protected void UpdateMenuItemColor(IMenuItem menuItem, Color color)
    {
        BaseViewModel.logger.LogTrace(TAG + ".UpdateMenuItemColor");

        // Android Q and later use BlendModeColorFilter; earlier versions use the PorterDuff
        // overload with the same SrcAtop mode.
        if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
        {
            menuItem?.Icon.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcAtop));
        }
        else
        {
            menuItem?.Icon.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
        }
    }

    protected void OptimizeRecyclerView(RecyclerView recyclerView)
    {
        BaseViewModel.logger.LogTrace(TAG + ".OptimizeRecyclerView");

        recyclerView.HasFixedSize = true;
        // Keeps up to 20 off-screen item views ready for reuse.
        recyclerView.SetItemViewCacheSize(20);
    }

    public void SetToolbar(string title, bool isArrowVisible = false, Color color = default)
    {
        try
        {
            BaseViewModel.logger.LogTrace(TAG + ".SetToolbar");

            var toolbar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(isArrowVisible);
                AndroidHelper.SetColorFilter(toolbar.NavigationIcon, Color.White);
                AndroidHelper.SetColorFilter(toolbar.OverflowIcon, Color.White);
                // The action bar's own title is hidden, and the text is set on the toolbar
                // instead.
                SupportActionBar.SetDisplayShowTitleEnabled(false);
                toolbar.Title = title;
            }
            else
            {
                BaseViewModel.logger.LogError(TAG + " Toolbar is null");
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.logger.LogError(ex, "");
        }
    }

    private void DoubleClickToClose()
    {
        BaseViewModel.logger.LogError(TAG + ".DoubleClickToClose");

        if (_doubleBackToExitPressedOnce)
        {
            this.Finish();
            return;
        }

        _doubleBackToExitPressedOnce = true;
        BaseViewModel.ShowToast(GetString(Resource.String.onBackPressed));

        // The flag is reset on a background task after 2000 ms, so a later press shows the toast
        // again instead of closing the activity.
        Task.Run(async () =>
        {
            await Task.Delay(2000);
            _doubleBackToExitPressedOnce = false;
        });
    }
}
