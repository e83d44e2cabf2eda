/*
 * Shows the name list tab: a recycler list filtered by a row of letter chips and by gender, both
 * applied through ListViewModel. The chips are created from the alphabet the view model sends with
 * InitChipsEvent and later shown or hidden by UpdateChipsEvent; both handlers run on the UI thread
 * and stay attached only while the view exists. A checked chip sets SelectedLetter before SetData
 * reloads the list. The toolbar gender switch works as on the generator tab but calls
 * UpdateGender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using CheeseBind;
using DogNameGenerator.Core.ViewModels;
using DogNameGenerator.Model;
using Google.Android.Material.Chip;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Platforms.Android.Presenters.Attributes;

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
    [Register("ListFragment")]
    public class ListFragment : BaseFragment<ListViewModel>, IMenuProvider
    {
        [BindView(Resource.Id.recyclerView)]
        public MvvmCross.DroidX.RecyclerView.MvxRecyclerView recyclerView;
        [BindView(Resource.Id.chipGroup)]
        ChipGroup chipGroup;

        protected override int FragmentId => Resource.Layout.fragment_list;
        /// <summary>
        /// Reassigned on each OnCreateView, so it refers to the most recently created view's
        /// fragment.
        /// </summary>
        public static ListFragment Instance { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = base.OnCreateView(inflater, container, savedInstanceState);

            // Subscribed here and released in OnDestroyView, tying the chip handlers to the view's
            // lifetime.
            ViewModel.InitChipsEvent += InitChipsEvent_Handler;
            ViewModel.UpdateChipsEvent += UpdateChipsEvent_Handler;

            OptimizeRecyclerView(recyclerView);

            Instance = this;
            return view;
        }

        public override void OnDestroyView()
        {
            ViewModel.InitChipsEvent -= InitChipsEvent_Handler;
            ViewModel.UpdateChipsEvent -= UpdateChipsEvent_Handler;
            base.OnDestroyView();
        }

        #region IMenuProvider

        /// <summary>
        /// Adds this menu provider when the tab is shown and removes it when hidden, only while an
        /// activity is attached.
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
                // Same two-variant menu as the generator tab; a gender other than Male or Female
                // inflates nothing.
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
                ViewModel.logger.LogError(ex, "");
            }
        }

        public bool OnMenuItemSelected(IMenuItem item)
        {
            ViewModel.logger.LogTrace(TAG + ".OnMenuItemSelected", item.ItemId.ToString());
            switch (item.ItemId)
            {
                case Resource.Id.generatorSwitchToGirl:
                    // UpdateGender is followed by InvalidateOptionsMenu so the menu is rebuilt
                    // with the opposite switch item.
                    ViewModel.UpdateGender(Gender.Female);
                    Activity.InvalidateOptionsMenu();
                    return true;
                case Resource.Id.generatorSwitchToBoy:
                    ViewModel.UpdateGender(Gender.Male);
                    Activity.InvalidateOptionsMenu();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The chip's Tag is lowercased before use, so a chip tagged "B" sets SelectedLetter to
        /// "b"; unchecking clears it to empty, and SetData reloads in both cases before the list
        /// scrolls to the top.
        /// </summary>
        protected override void Chip_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".Chip_CheckedChange");
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    string letter = ((Chip)sender).Tag.ToString();

                    if (e.IsChecked)
                    {
                        ViewModel.SelectedLetter = letter.ToLower();
                        ViewModel.SetData();
                    }
                    else
                    {
                        ViewModel.SelectedLetter = string.Empty;
                        ViewModel.SetData();
                    }
                    recyclerView.ScrollToPosition(0);
                }
                catch (Exception ex)
                {
                    ViewModel.logger.LogError(ex, "");
                }
            });
        }

        #endregion

        private void UpdateChipsEvent_Handler(object sender, List<string> alphabet)
        {
            ViewModel.logger.LogTrace(TAG + ".UpdateChipsEvent_Handler");

            Activity.RunOnUiThread(() =>
            {
                // A chip stays visible only if its text appears in the new alphabet list, compared
                // case-sensitively by List.Contains; with ["A", "C"], a chip labeled "B" becomes
                // Gone and takes no space in the group.
                for (int i = 0; i < chipGroup.ChildCount; i++)
                {
                    Chip chip = (Chip)chipGroup.GetChildAt(i);
                    if (alphabet.Contains(chip.Text))
                    {
                        chip.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        chip.Visibility = ViewStates.Gone;
                    }
                }
            });
        }

        private void InitChipsEvent_Handler(object sender, List<string> alphabet)
        {
            ViewModel.logger.LogTrace(TAG + ".InitChipsEvent_Handler");

            Activity.RunOnUiThread(() =>
            {
                // One chip per entry, using the same string for label and tag; a repeated
                // InitChipsEvent appends further chips rather than replacing existing ones.
                alphabet.ForEach(x => chipGroup.AddView(GetChip(x, x)));
            });
        }
    }
}
