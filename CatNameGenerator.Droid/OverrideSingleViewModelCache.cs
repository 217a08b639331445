/*
 * Holds at most one view model in memory while its activity's state is saved, and hands it back
 * only to the bundle stamped for it. Cache stores the object and writes a new GUID into the bundle
 * under a fixed key. GetAndClear compares that key with the last one issued and always empties the
 * slot, so each cached view model comes back at most once.
 */
using System;
using Android.OS;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using MvvmCross.Platforms.Android.Presenters;
using Android.Content;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.DroidX.RecyclerView;
using CatNameGenerator.Core;
using CatNameGenerator.Service;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using CatNameGenerator.Droid.Bindings;
using MvvmCross.Plugin.Color.Platforms.Android;
using MvvmCross.Plugin.Visibility.Platforms.Android;
using Serilog;
using Serilog.Events;
using Serilog.Extensions.Logging;
using MvvmCross.Localization;
using MvvmCross.Converters;
using MvvmCross.Logging;
using Microsoft.Extensions.Logging;
using CatNameGenerator.Droid.Services;
using MvvmCross.Plugin.Messenger;

namespace CatNameGenerator.Droid
{
	[MvvmCross.Preserve(AllMembers = true)]
	public class OverrideSingleViewModelCache : IMvxSingleViewModelCache
	{
		private const string BundleCacheKey = "__mvxVMCacheKey";
		private string _currentCacheKey;
		private IMvxViewModel _viewModel;

		public void Cache(IMvxViewModel toCache, Bundle bundle)
		{
			if (toCache == null)
				return;

			_currentCacheKey = Guid.NewGuid().ToString();
			_viewModel = toCache;

			// The bundle must not be null here. A second Cache call replaces both the object and
			// the key, so bundles saved earlier no longer match.
			bundle.PutString(BundleCacheKey, _currentCacheKey);
		}

		public IMvxViewModel GetAndClear(Bundle bundle)
		{
			var viewModel = _viewModel;

			// The slot is cleared before the key check, so a mismatched or null bundle still
			// discards the cached view model.
			_viewModel = null;

			var key = bundle?.GetString(BundleCacheKey, null);

			if (key != null)
			{
				if (key == _currentCacheKey)
				{
					if (viewModel != null)
					{
						return viewModel;
					}
				}
			}

			return null;
		}
	}
}
