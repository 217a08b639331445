/*
 * Settings page hosted in the main pager. MvvmCross presents it as a tab inside MainActivity's
 * view pager. It publishes itself through a static Instance so MainActivity can reveal and animate
 * its recycler view when the page is selected.
 */
using Android.Runtime;
using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.Droid.Common;
using CheeseBind;
using MvvmCross.DroidX.RecyclerView;

namespace CatNameGenerator.Droid.Views
{
    [Register("SettingsFragment")]
    [MvvmCross.Platforms.Android.Presenters.Attributes.MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [MvvmCross.Platforms.Android.Presenters.Attributes.MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, FragmentHostViewType = typeof(MainActivity))]
    public class SettingsFragment : BaseFragment<SettingsViewModel>
    {
        [BindView(Resource.Id.recyclerView)]
        public MvxRecyclerView recyclerView;
        public static SettingsFragment Instance { get; set; }
        protected override int FragmentId => Resource.Layout.FragmentSettings;

        /// <summary>
        /// recyclerView is used right after base.OnCreateView, so that call must already have bound
        /// it. Instance is replaced each time the view is recreated.
        /// </summary>
        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            OptimizeRecyclerView(recyclerView);
            Instance = this;
            return view;
        }
    }
}
