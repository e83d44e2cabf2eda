/*
 * Base for MvvmCross fragments. Each one inflates the layout given by FragmentId through the
 * binding inflater, binds annotated views with Cheeseknife, and resets those bindings when its
 * view is destroyed. It also tunes lists and builds filter chips whose check changes go to a
 * handler that subclasses can override. The generic subclass narrows ViewModel to the concrete
 * view model type by casting the base property.
 */
#nullable enable

using Android.Widget;
using AndroidX.RecyclerView.Widget;
using CheeseBind;
using DogNameGenerator.Core.ViewModels;
using Google.Android.Material.Chip;
using Microsoft.Extensions.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace DogNameGenerator.Droid.Views;

public abstract class BaseFragment : MvxFragment
{
    public BaseViewModel? BaseViewModel => ViewModel as BaseViewModel;
    public string TAG => GetType().Name;
    protected abstract int FragmentId { get; }

    public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle? savedInstanceState)
    {
        base.OnCreateView(inflater, container, savedInstanceState);

        // The base result is discarded; Cheeseknife binds fields against this newly inflated view
        // before it is returned.
        var view = this.BindingInflate(FragmentId, null);
        Cheeseknife.Bind(this, view);
        return view;
    }

    public override void OnDestroyView()
    {
        base.OnDestroyView();
        Cheeseknife.Reset(this);
    }

    protected void OptimizeRecyclerView(RecyclerView recyclerView)
    {
        BaseViewModel.logger.LogTrace("OptimizeRecyclerView");

        recyclerView.HasFixedSize = true;
        recyclerView.SetItemViewCacheSize(20);
    }

    protected Chip GetChip(string text, string tag)
    {
        BaseViewModel.logger.LogTrace("GetChip");

        var chip = (Chip)LayoutInflater.Inflate(Resource.Layout.chip, null, false);
        chip.Text = text;
        chip.Tag = tag;
        // Each chip subscribes to Chip_CheckedChange; subclasses override it to react, while the
        // base only logs.
        chip.CheckedChange += Chip_CheckedChange;

        return chip;
    }

    protected virtual void Chip_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
    {
        BaseViewModel.logger.LogTrace("Chip_CheckedChange");
    }
}

public abstract class BaseFragment<TViewModel> : BaseFragment where TViewModel : class, IMvxViewModel
{
    public new TViewModel? ViewModel
    {
        get => (TViewModel?)base.ViewModel;
        set => base.ViewModel = value;
    }
}
