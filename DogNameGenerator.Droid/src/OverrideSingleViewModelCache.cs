/*
 * Holds at most one view model across an activity handoff. Cache stores it and writes a fresh
 * random key into the bundle, and GetAndClear returns it only when the bundle carries that same
 * key, emptying the slot on every call.
 */
using System;
using Android.OS;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace DogNameGenerator.Droid;

[Preserve(AllMembers = true)]
public class OverrideSingleViewModelCache : IMvxSingleViewModelCache
{
    private const string BundleCacheKey = "__mvxVMCacheKey";

    private string _currentCacheKey;

    private IMvxViewModel _viewModel;

    public void Cache(IMvxViewModel toCache, Bundle bundle)
    {
        // A null view model leaves the previous entry and key untouched.
        if (toCache == null)
        {
            return;
        }

        _currentCacheKey = Guid.NewGuid().ToString();
        _viewModel = toCache;
        bundle.PutString(BundleCacheKey, _currentCacheKey);
    }

    public IMvxViewModel GetAndClear(Bundle bundle)
    {
        var cache = _viewModel;
        _viewModel = null;
        var incomingBundleKey = bundle?.GetString(BundleCacheKey, null);
        if (incomingBundleKey != null && incomingBundleKey == _currentCacheKey && cache != null)
        {
            return cache;
        }

        return null;
    }
}
