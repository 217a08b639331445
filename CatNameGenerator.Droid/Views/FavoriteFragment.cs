/*
 * Shows the favorites tab, which holds a list of saved names, two gender chips, and a toolbar with
 * a search box and a sort action. It also runs the snackbar and ad steps that follow a delete or a
 * save. User input goes to FavoriteViewModel through FilterData, Search and ShowSortOptions. The
 * fragment reacts to two view-model events, DeletedFavoriteEvent and ShowAdEvent. It subscribes to
 * them in OnCreate and drops them in OnDestroy. The menu provider is added to the host activity
 * when the tab becomes visible and removed when it stops being visible.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.View;
using CatNameGenerator.Core;
using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.Droid.Listeners;
using CheeseBind;
using Google.Android.Material.Chip;
using Microsoft.Extensions.Logging;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Plugin.Color.Platforms.Android;
using System;

namespace CatNameGenerator.Droid.Views
{
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, FragmentHostViewType = typeof(MainActivity))]
    [Register("FavoriteFragment")]
    public class FavoriteFragment : BaseFragment<FavoriteViewModel>, IMenuProvider
    {
        /// <summary>
        /// Assigned in OnCreateView, so it holds the fragment whose view was created most recently.
        /// </summary>
        public static FavoriteFragment Instance { get; set; }

        [BindView(Resource.Id.recycler_view)]
        public MvxRecyclerView recyclerView;

        [BindView(Resource.Id.chip_group)]
        private ChipGroup chipGroup;

        protected override int FragmentId => Resource.Layout.fragment_favorite;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // These handlers are tied to the fragment's whole lifetime rather than to its view,
            // which is why the matching removal is in OnDestroy. Removing them there stops a
            // destroyed fragment from still receiving view-model events.
            ViewModel.DeletedFavoriteEvent += DeletedFavoriteEvent_Handler;
            ViewModel.ShowAdEvent += ShowAdEvent_Handler;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The tags "male" and "female" are the values that Chip_CheckedChange later passes to
            // FilterData. Only the visible label is translated.
            chipGroup.AddView(GetChip(ViewModel.GetTranslation(Model.LanguageKey.Male), "male"));

            chipGroup.AddView(GetChip(ViewModel.GetTranslation(Model.LanguageKey.Female), "female"));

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

        public override bool UserVisibleHint
        {
            set
            {
                base.UserVisibleHint = value;
                // Covers calls made while the fragment has no activity. In that case the menu
                // provider is left untouched.
                if (this.Activity != null)
                {
                    if (value)
                    {
                        RequireActivity().AddMenuProvider(this);
                    }
                    else
                    {
                        RequireActivity().RemoveMenuProvider(this);
                    }
                }
            }
        }

        #region UI Events
        public void OnCreateMenu(IMenu menu, MenuInflater inflater)
        {
            ViewModel.logger.LogTrace(TAG + ".OnCreateMenu");
            try
            {
                inflater.Inflate(Resource.Menu.favorite_menu, menu);

                var itemSearch = menu.FindItem(Resource.Id.action_search);

                // The action view arrives as a Java object, so JavaCast is needed to get the
                // AndroidX SearchView wrapper. Setting MaxWidth to int.MaxValue lets the expanded
                // box take the full toolbar width.
                var searchView = itemSearch.ActionView.JavaCast<AndroidX.AppCompat.Widget.SearchView>();
                searchView.MaxWidth = int.MaxValue;
                // Each text change sends the whole current query to ViewModel.Search. For example,
                // typing "Mi" and then "l" sends "Mi" and then "Mil".
                searchView.QueryTextChange += SearchView_QueryTextChange;

                var itemSort = menu.FindItem(Resource.Id.action_sort);

                // The ?. keeps a missing sort item from throwing at this line.
                AndroidHelper.SetColorFilter(itemSort?.Icon, Color.White);
            }
            catch (Exception ex)
            {
                ViewModel.logger.LogError(ex, "");
            }
        }

        protected override void Chip_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".Chip_CheckedChange");
            // The work runs on the UI thread because it scrolls the recycler view. Any exception,
            // such as one from a null Tag, is logged instead of escaping.
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    var chip = (Chip)sender;

                    var tag = chip.Tag.ToString();

                    // Checking a chip filters by its tag. Unchecking clears the filter with an
                    // empty string, so unchecking "female" calls FilterData("").
                    if (e.IsChecked)
                    {
                        ViewModel.FilterData(tag);
                    }
                    else
                    {
                        ViewModel.FilterData("");
                    }

                    // Jumps back to the top so the newly filtered results are seen from their
                    // first item.
                    recyclerView.ScrollToPosition(0);
                }
                catch (Exception ex)
                {
                    ViewModel.logger.LogError(ex, "");
                }
            });
        }

        private void SearchView_QueryTextChange(object sender, AndroidX.AppCompat.Widget.SearchView.QueryTextChangeEventArgs e)
        {
            ViewModel.Search(e.NewText);
        }

        public bool OnMenuItemSelected(IMenuItem item)
        {
            ViewModel.logger.LogTrace(TAG + ".OnMenuItemSelected", item.ItemId.ToString());

            // Only the sort item is handled here. Returning false for any other id leaves that
            // item to other handlers.
            switch (item.ItemId)
            {
                case Resource.Id.action_sort:
                    {
                        ViewModel.ShowSortOptions();
                        return true;
                    }
            }

            return false;
        }
        #endregion

        #region Event Handlers
        private void DeletedFavoriteEvent_Handler(object sender, string name)
        {
            ViewModel.logger.LogTrace(TAG + ".DeletedFavoriteEvent_Handler");
            Activity.RunOnUiThread(() =>
            {
                // The snackbar is shown on MainActivity's coordinator layout. Its text is built as
                // the Deleted translation, a colon, then the name. It lasts 10 seconds, passed as
                // 10000 milliseconds. Its action, labelled with the Undo translation, awaits
                // RestoreDeletedName.
                ViewModel.ShowSnackbar(MainActivity.Instance.coordinatorLayout,
                    $"{ViewModel.GetTranslation(Model.LanguageKey.Deleted)}: {name}",
                    (int)TimeSpan.FromSeconds(10).TotalMilliseconds,
                    ViewModel.GetTranslation(Model.LanguageKey.Undo),
                    new Action(async () =>
                    {
                        await ViewModel.RestoreDeletedName();
                    })
                );
            });
        }

        private void ShowAdEvent_Handler(object sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".ShowAdEvent_Handler");
            Activity.RunOnUiThread(() =>
            {
                // When ShowAdIfAvailable returns true, ProcessSaveCommand is handed to the ad's
                // FullScreenContentCallback. When it returns false, the command runs at once
                // below, so the save goes ahead whether or not an ad is shown.
                if (!MainApplication.InterstitialAdManager.ShowAdIfAvailable(new FullScreenContentCallback(ViewModel.ProcessSaveCommand)))
                {
                    ViewModel.ProcessSaveCommand.Execute();
                }
            });
        }
        #endregion
    }
}
