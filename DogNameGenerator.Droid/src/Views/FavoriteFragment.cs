/*
 * Shows the favorite names tab: a recycler list with two gender filter chips, a toolbar search
 * field and a sort menu item, each forwarding to FavoriteViewModel. The view model's deletion and
 * ad events are subscribed in OnCreate and released in OnDestroy, and their handlers switch to the
 * UI thread before touching views. The toolbar menu is attached through the IMenuProvider members
 * only while the tab is visible, driven by the UserVisibleHint setter. OnCreateView publishes the
 * live fragment through the static Instance property.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using CheeseBind;
using DogNameGenerator.Core.ViewModels;
using DogNameGenerator.Model;
using Google.Android.Material.Chip;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace DogNameGenerator.Droid.Views
{
    /// <summary>
    /// Two tab-layout presentations are declared, one keyed to the MainViewModel host and one to
    /// the MainActivity view, both using the same tabs and viewpager resources.
    /// </summary>
    [MvxTabLayoutPresentation(
    TabLayoutResourceId = Resource.Id.tabs,
    ViewPagerResourceId = Resource.Id.viewpager,
    ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(
    TabLayoutResourceId = Resource.Id.tabs,
    ViewPagerResourceId = Resource.Id.viewpager,
    FragmentHostViewType = typeof(MainActivity))]
    [Register("FavoriteFragment")]
    public class FavoriteFragment : BaseFragment<FavoriteViewModel>, IMenuProvider
    {
        [BindView(Resource.Id.recyclerView)]
        public MvvmCross.DroidX.RecyclerView.MvxRecyclerView recyclerView;
        [BindView(Resource.Id.chipGroup)]
        ChipGroup chipGroup;

        /// <summary>
        /// Overwritten on every OnCreateView, so it refers to the fragment whose view was created
        /// most recently.
        /// </summary>
        public static FavoriteFragment Instance { get; set; }
        protected override int FragmentId => Resource.Layout.fragment_favorite;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Subscribed here and removed in OnDestroy, so these handlers follow the fragment's
            // whole lifetime rather than the shorter view lifetime.
            ViewModel.DeletedFavoriteEvent += DeletedFavoriteEvent_Handler;
            ViewModel.ShowAdEvent += ShowAdEvent_Handler;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            // Two chips are added on each view creation; the label comes from the view model's
            // translations, while the second argument is the fixed lowercase key "male" or
            // "female".
            chipGroup.AddView(GetChip(ViewModel.GetTranslation(LanguageKey.Male), "male"));
            chipGroup.AddView(GetChip(ViewModel.GetTranslation(LanguageKey.Female), "female"));
            OptimizeRecyclerView(recyclerView);

            Instance = this;

            return view;
        }

        public override void OnDestroy()
        {
            ViewModel.DeletedFavoriteEvent -= DeletedFavoriteEvent_Handler;
            ViewModel.ShowAdEvent -= ShowAdEvent_Handler;

            base.OnDestroy();
        }

        #region IMenuProvider

        /// <summary>
        /// The setter runs when the tab is shown or hidden; Activity is checked first because
        /// RequireActivity throws when the fragment is not attached. Adding the provider on show
        /// and removing it on hide keeps only the visible tab's menu in the toolbar.
        /// </summary>
        public override bool UserVisibleHint
        {
            set
            {
                base.UserVisibleHint = value;
                //Execute when fragment visibility changes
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
                inflater.Inflate(Resource.Menu.menu_nav_home, menu);
                var item = menu.FindItem(Resource.Id.action_search);
                var searchView = item.ActionView.JavaCast<SearchView>();
                // int.MaxValue lifts the width cap, so the expanded search field can fill the
                // toolbar.
                searchView.MaxWidth = int.MaxValue;
                // Each text change sends the full current query to ViewModel.Search, not just the
                // edited characters.
                searchView.QueryTextChange += SearchView_QueryTextChange;

                var filterItem = menu.FindItem(Resource.Id.action_filter);
                // If the menu has no filter item, the null-conditional passes a null icon to the
                // helper instead of throwing here.
                AndroidHelper.SetColorFilter(filterItem?.Icon, Color.White);

            }
            catch (Exception ex)
            {
                ViewModel.logger.LogError(ex, "");
            }
        }

        /// <summary>
        /// A checked chip filters by its Tag string, for example "female"; unchecking passes an
        /// empty string to FilterData, and the list scrolls back to the top after either change.
        /// </summary>
        protected override void Chip_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".Chip_CheckedChange");
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    string gender = ((Chip)sender).Tag.ToString();

                    if (e.IsChecked)
                    {
                        ViewModel.FilterData(gender);
                    }
                    else
                    {
                        ViewModel.FilterData("");
                    }
                    recyclerView.ScrollToPosition(0);
                }
                catch (Exception ex)
                {
                    ViewModel.logger.LogError(ex, "");
                }
            });
        }

        private void SearchView_QueryTextChange(object sender, SearchView.QueryTextChangeEventArgs e)
        {
            ViewModel.Search(e.NewText);
        }

        public bool OnMenuItemSelected(IMenuItem item)
        {
            ViewModel.logger.LogTrace(TAG + ".OnMenuItemSelected", item.ItemId.ToString());

            // Only the filter item is consumed; returning false for other ids leaves them to other
            // menu handling.
            if (item.ItemId == Resource.Id.action_filter)
            {
                ViewModel.ShowSortOptions();
                return true;
            }
            return false;
        }

        #endregion

        private void DeletedFavoriteEvent_Handler(object sender, string name)
        {
            ViewModel.logger.LogTrace(TAG + ".DeletedFavoriteEvent_Handler");

            Activity.RunOnUiThread(() =>
            {
                // The Snackbar is anchored on MainActivity's coordinator layout and lasts
                // TimeSpan.FromSeconds(10).TotalMilliseconds, which is 10000 after the int cast;
                // its Undo action awaits RestoreDeletedName.
                ViewModel.ShowSnackbar(MainActivity.Instance.coordinatorLayout, $"{ViewModel.GetTranslation(LanguageKey.RemovedFromFavorites)}: {name}", (int)TimeSpan.FromSeconds(10).TotalMilliseconds,
                    ViewModel.GetTranslation(LanguageKey.Undo), async () => { await ViewModel.RestoreDeletedName(); });
            });
        }

        private void ShowAdEvent_Handler(object sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".ShowAdEvent_Handler");
            // ShowAdIfAvailable returning false means no ad was shown, so ProcessSaveCommand runs
            // at once; otherwise the command is handed to the full-screen callback instead of
            // being run here.
            Activity.RunOnUiThread(() => { if (!MainApplication.InterstitialAdManager.ShowAdIfAvailable(new Listeners.FullScreenContentCallback(ViewModel.ProcessSaveCommand))) { ViewModel.ProcessSaveCommand.Execute(); } });
        }
    }
}
