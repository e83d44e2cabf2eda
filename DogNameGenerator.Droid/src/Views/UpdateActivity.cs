/*
 * Launcher activity that runs an in-app update check and then an app-open ad before letting
 * UpdateViewModel continue. OnCreate asks Google Play for update info; an available immediate
 * update is started and its result returns through OnActivityResult, while any other outcome,
 * failure or exception goes straight to Continue. Continue either starts an ad load, whose
 * callback raises one of this activity's handlers, or, with an ad already cached, waits two
 * seconds and shows it; each branch ends in ViewModel.Continue when no ad can be shown.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using DogNameGenerator.Core.ViewModels;
using DogNameGenerator.Droid.Common;
using Microsoft.Extensions.Logging;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Xamarin.Google.Android.Play.Core.AppUpdate;
using Xamarin.Google.Android.Play.Core.Tasks;
using EventHandler = System.EventHandler;
using Exception = Java.Lang.Exception;
using Task = System.Threading.Tasks.Task;

namespace DogNameGenerator.Droid.Views;

[Activity(Theme = "@style/AppTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
public class UpdateActivity : BaseActivity<UpdateViewModel>, IOnSuccessListener, IOnFailureListener
{
    private IAppUpdateManager appUpdateManager;

    public EventHandler? OnAdLoadedEvent { get; set; }
    public EventHandler? OnAdFailedToLoadEvent { get; set; }

    protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent? data)
    {
        base.OnActivityResult(requestCode, resultCode, data);

        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnActivityResult)}", [requestCode]);

        // Matches the request code passed to StartUpdateFlowForResult; the app proceeds whatever
        // the update result is.
        if (requestCode == 1155)
        {
            Continue();
        }
    }

    protected override void OnCreate(Bundle? bundle)
    {
        base.OnCreate(bundle);

        SetContentView(Resource.Layout.activity_update);

        // Handlers are attached before the update check so that Continue never hands empty events
        // to the ad manager.
        OnAdLoadedEvent += OnAdLoadedEvent_Handler;
        OnAdFailedToLoadEvent += OnAdFailedToLoadEvent_Handler;

        try
        {
            appUpdateManager = AppUpdateManagerFactory.Create(this);
            Xamarin.Google.Android.Play.Core.Tasks.Task appUpdateInfo = appUpdateManager.AppUpdateInfo;
            appUpdateInfo.AddOnSuccessListener(this);
            appUpdateInfo.AddOnFailureListener(this);
        }
        catch (System.Exception ex)
        {
            Log.Error(TAG, ex.Message);
            Continue();
        }
    }

    /// <summary>
    /// Does not call the base, so the back key only logs and cannot leave this screen.
    /// </summary>
    public override void OnBackPressed()
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnBackPressed)}");
    }

    private void OnAdLoadedEvent_Handler(object? sender, System.EventArgs e)
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnAdLoadedEvent_Handler)}");

        // The failure handler is passed as the continuation for the shown ad; if no ad can be
        // shown, the flow continues at once.
        if (MainApplication.AppOpenAdManager!.ShowAdIfAvailable(OnAdFailedToLoadEvent) == false)
        {
            ViewModel.Continue();
        }
    }

    private void OnAdFailedToLoadEvent_Handler(object? sender, System.EventArgs e)
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnAdFailedToLoadEvent_Handler)}");

        ViewModel.Continue();
    }

    private void Continue()
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(Continue)}");

        if (MainApplication.AppOpenAdManager!.FetchAdUpdateView(OnAdLoadedEvent, OnAdFailedToLoadEvent) == false)
        {
            // The delay runs on a thread-pool thread, then the work moves back to the UI thread to
            // show the ad or move on.
            Task.Run(async () =>
            {
                await Task.Delay(2000);
                RunOnUiThread(() =>
                    {
                        if (MainApplication.AppOpenAdManager!.ShowAdIfAvailable(OnAdFailedToLoadEvent) == false)
                        {
                            ViewModel.Continue();
                        }
                    }
                );
            });
        }
    }

    public void OnSuccess(Java.Lang.Object? appUpdateInfo)
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnSuccess)}");

        if (appUpdateInfo is AppUpdateInfo updateInfo)
        {
            if (updateInfo.UpdateAvailability() == UpdateAvailability.UpdateAvailable)
            {
                if (updateInfo.IsUpdateTypeAllowed(AppUpdateType.Immediate))
                {
                    appUpdateManager.StartUpdateFlowForResult(updateInfo, AppUpdateType.Immediate, this, 1155);
                    return;
                }
            }

            Continue();
        }
    }

    /// <summary>
    /// A failed update query is logged and treated as if no update were available.
    /// </summary>
    public void OnFailure(Exception? ex)
    {
        ViewModel.logger.LogTrace($"{TAG}.{nameof(OnFailure)}", [ex]);
        ViewModel.logger.LogError(ex, "");

        Continue();
    }
}
