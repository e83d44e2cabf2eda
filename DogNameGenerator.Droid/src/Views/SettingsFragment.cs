/*
 * Fragment for the settings tab, presented in the main view pager under either the MainViewModel
 * host or MainActivity. After creating its view it tunes its recycler view and exposes itself
 * through the static Instance, which MainActivity reads when the settings page is selected.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using CheeseBind;
using DogNameGenerator.Core.ViewModels;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace DogNameGenerator.Droid.Views;

[Register("SettingsFragment")]
[MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabs,
    ViewPagerResourceId = Resource.Id.viewpager,
    ActivityHostViewModelType = typeof(MainViewModel))]
[MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tabs,
    ViewPagerResourceId = Resource.Id.viewpager,
    FragmentHostViewType = typeof(MainActivity))]
public class SettingsFragment : BaseFragment<SettingsViewModel>
{
    [BindView(Resource.Id.recycler_view)] public MvxRecyclerView? recyclerView;

    public static SettingsFragment? Instance { get; set; }

    protected override int FragmentId => Resource.Layout.fragment_settings;

    public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
    {
        var view = base.OnCreateView(inflater, container, savedInstanceState);

        OptimizeRecyclerView(recyclerView);

        // Instance is set on every view creation, so it follows the newest fragment instance.
        Instance = this;

        return view;
    }
}
