/*
 * Drives the name generator tab: three image buttons step back, draw the next name and mark a
 * favorite through GeneratorViewModel commands, with a press-and-release scale effect and a blink
 * on the name after each draw. Touch handlers and the view model's ad events are attached once the
 * view exists and detached in OnDestroyView, matching the view's lifetime. The toolbar menu offers
 * a switch to the other gender; choosing it calls SetGender and invalidates the menu so
 * OnCreateMenu inflates the opposite variant. Loading and showing ads is delegated to the
 * application-wide InterstitialAdManager.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using CheeseBind;
using DogNameGenerator.Core.ViewModels;
using DogNameGenerator.Model;
using Microsoft.Extensions.Logging;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Presenters.Hints;

namespace DogNameGenerator.Droid.Views
{
    [MvxTabLayoutPresentation(
    TabLayoutResourceId = Resource.Id.tabs,
    ViewPagerResourceId = Resource.Id.viewpager,
    ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(
    TabLayoutResourceId = Resource.Id.tabs,
    ViewPagerResourceId = Resource.Id.viewpager,
    FragmentHostViewType = typeof(MainActivity))]
    [Register("GeneratorFragment")]
    public class GeneratorFragment : BaseFragment<GeneratorViewModel>, IMenuProvider
    {
        [BindView(Resource.Id.backImageView)]
        private ImageView backImageView;
        [BindView(Resource.Id.drawImageView)]
        private ImageView drawImageView;
        [BindView(Resource.Id.favoriteImageView)]
        private ImageView favoriteImageView;
        /// <summary>
        /// Target of the blink animation started in RunAnimation after each draw.
        /// </summary>
        [BindView(Resource.Id.nameTextView)]
        private TextView nameTextView;

        protected override int FragmentId => Resource.Layout.fragment_generator;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The toolbar title is set from the view model's translation of LanguageKey.Generator
            // each time the view is created.
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            (Activity as MainActivity).SetToolbar(ViewModel.GetTranslation(LanguageKey.Generator), false);

            //binding didn't work for some reason => using Touch:

            backImageView.Touch += BackImageView_Click;
            // Touch delivers every motion event, so each handler below branches on Down and Up
            // itself.
            drawImageView.Touch += DrawImageView_Click;
            favoriteImageView.Touch += FavoriteImageView_Click;

            ((AndroidX.Activity.ComponentActivity)RequireActivity()).AddMenuProvider(this);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Subscribed per view and removed in OnDestroyView, so a recreated view does not stack
            // duplicate ad handlers.
            ViewModel.ShowAdEvent += ShowAdEvent_Handler;
            ViewModel.LoadAdsEvent += LoadAdsEvent_Handler;
        }

        public override void OnDestroyView()
        {
            //binding didn't work for some reason => using Touch:
            backImageView.Touch -= BackImageView_Click;
            drawImageView.Touch -= DrawImageView_Click;
            favoriteImageView.Touch -= FavoriteImageView_Click;

            // These lines mirror OnViewCreated; RemoveMenuProvider runs before base.OnDestroyView,
            // while RequireActivity can still return the host.
            ViewModel.ShowAdEvent -= ShowAdEvent_Handler;
            ViewModel.LoadAdsEvent -= LoadAdsEvent_Handler;
            ((AndroidX.Activity.ComponentActivity)RequireActivity()).RemoveMenuProvider(this);
            base.OnDestroyView();
        }

        #region IMenuProvider
        /// <summary>
        /// Adds this menu provider when the tab becomes visible and removes it when hidden, skipped
        /// while no activity is attached.
        /// </summary>
        public override bool UserVisibleHint
        {
            set
            {
                base.UserVisibleHint = value;
                if (Activity != null)
                {
                    if (value)
                        ((AndroidX.Activity.ComponentActivity)RequireActivity()).AddMenuProvider(this);
                    else
                        ((AndroidX.Activity.ComponentActivity)RequireActivity()).RemoveMenuProvider(this);
                }
            }
        }

        public void OnCreateMenu(IMenu menu, MenuInflater inflater)
        {
            ViewModel.logger.LogTrace(TAG + ".OnCreateMenu");
            try
            {
                // The male state shows an item to switch to girl names, tinted light pink; the
                // female state shows the switch-to-boy item tinted light blue. Any other
                // SelectedGender value inflates no items.
                if (ViewModel.SelectedGender == Gender.Male)
                {
                    inflater.Inflate(Resource.Menu.menu_nav_generator, menu);
                    var icon = menu.FindItem(Resource.Id.generatorSwitchToGirl);
                    AndroidHelper.SetColorFilter(icon?.Icon, Color.LightPink);

                }
                else if (ViewModel.SelectedGender == Gender.Female)
                {
                    inflater.Inflate(Resource.Menu.menu_nav_generator_girl, menu);
                    var icon = menu.FindItem(Resource.Id.generatorSwitchToBoy);
                    AndroidHelper.SetColorFilter(icon?.Icon, Color.LightBlue);
                }
            }
            catch (Exception ex)
            {
                // Failures here go to the Android log under TAG rather than to the view model
                // logger.
                Log.Error(TAG, ex.Message);
            }
        }

        public bool OnMenuItemSelected(IMenuItem item)
        {
            ViewModel.logger.LogTrace(TAG + ".OnMenuItemSelected", item.ItemId.ToString());

            switch (item.ItemId)
            {
                // After SetGender the menu is invalidated so OnCreateMenu runs again and shows the
                // opposite switch item; true marks the click as handled.
                case Resource.Id.generatorSwitchToGirl:
                    ViewModel.SetGender(Gender.Female);
                    Activity.InvalidateOptionsMenu();
                    return true;
                case Resource.Id.generatorSwitchToBoy:
                    ViewModel.SetGender(Gender.Male);
                    Activity.InvalidateOptionsMenu();
                    return true;
            }
            return false;
        }
        #endregion

        private void DrawImageView_Click(object sender, View.TouchEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".DrawImageView_Click");
            // Down enlarges the button to 120% over 100 ms; Up cancels that animation, scales it
            // back to 100%, draws the next name and blinks the text. Other actions such as Move or
            // Cancel fall through the switch, so the command runs only on release.
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    (sender as ImageView).Animate().ScaleX(1.2f).SetDuration(100).Start();
                    (sender as ImageView).Animate().ScaleY(1.2f).SetDuration(100).Start();
                    break;
                case MotionEventActions.Up:
                    (sender as ImageView).Animate().Cancel();
                    (sender as ImageView).Animate().ScaleX(1.0f).SetDuration(100).Start();
                    (sender as ImageView).Animate().ScaleY(1.0f).SetDuration(100).Start();
                    ViewModel.NextCommand.Execute();
                    RunAnimation();
                    break;
            }
        }

        /// <summary>
        /// Same press effect as DrawImageView_Click, but release runs PrevCommand and plays no
        /// blink.
        /// </summary>
        private void BackImageView_Click(object sender, View.TouchEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".BackImageView_Click");
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    (sender as ImageView).Animate().ScaleX(1.2f).SetDuration(100).Start();
                    (sender as ImageView).Animate().ScaleY(1.2f).SetDuration(100).Start();
                    break;
                case MotionEventActions.Up:
                    (sender as ImageView).Animate().Cancel();
                    (sender as ImageView).Animate().ScaleX(1.0f).SetDuration(100).Start();
                    (sender as ImageView).Animate().ScaleY(1.0f).SetDuration(100).Start();
                    ViewModel.PrevCommand.Execute();
                    break;
            }
        }

        /// <summary>
        /// Same press effect again; release runs FavoriteCommand for the current name.
        /// </summary>
        private void FavoriteImageView_Click(object sender, View.TouchEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".FavoriteImageView_Click");
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    (sender as ImageView).Animate().ScaleX(1.2f).SetDuration(100).Start();
                    (sender as ImageView).Animate().ScaleY(1.2f).SetDuration(100).Start();
                    break;
                case MotionEventActions.Up:
                    (sender as ImageView).Animate().Cancel();
                    (sender as ImageView).Animate().ScaleX(1.0f).SetDuration(100).Start();
                    (sender as ImageView).Animate().ScaleY(1.0f).SetDuration(100).Start();
                    ViewModel.FavoriteCommand.Execute();
                    break;
            }
        }

        private void RunAnimation()
        {
            ViewModel.logger.LogTrace(TAG + ".RunAnimation");
            // The blink animation is loaded fresh on each call; Reset and ClearAnimation let a new
            // draw restart it even if the previous blink is still running.
            var slide = global::Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.blink_animation);
            slide.Reset();
            nameTextView.ClearAnimation();
            nameTextView.StartAnimation(slide);
        }

        private void ShowAdEvent_Handler(object sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".ShowAdEvent_Handler");
            // If ShowAdIfAvailable returns false no ad was shown, so ContinueCommand runs
            // immediately; otherwise the command goes to the full-screen callback instead of being
            // run here.
            Activity.RunOnUiThread(() => { if (!MainApplication.InterstitialAdManager.ShowAdIfAvailable(new Listeners.FullScreenContentCallback(ViewModel.ContinueCommand))) { ViewModel.ContinueCommand.Execute(); } });
        }

        private void LoadAdsEvent_Handler(object sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".LoadAdsEvent_Handler");
            // Only requests an ad from the shared manager; showing it is handled separately by
            // ShowAdEvent_Handler.
            MainApplication.InterstitialAdManager.FetchAd();
        }
    }
}
