/*
 * Main screen: a four-page ViewPager driven by a bottom navigation bar, plus a banner ad and a
 * consent check. OnCreate binds the views, asks the view model to show its initial pages, and
 * registers this activity as listener for both the pager and the navigation. It then starts a
 * consent info update and loads the banner. The two listeners keep pager and navigation in step: a
 * menu tap moves the pager without animation. A page change sets the toolbar title, reveals and
 * animates that page's list if it is hidden, and checks the matching menu item. Fragments are
 * reached through their static Instance properties.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.ViewPager.Widget;
using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.Droid.Common;
using CatNameGenerator.Droid.Listeners;
using CatNameGenerator.Model;
using CheeseBind;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Navigation;
using Microsoft.Extensions.Logging;

namespace CatNameGenerator.Droid.Views
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : BaseActivity<MainViewModel>, NavigationBarView.IOnItemSelectedListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Filled by SetBannerAd through its ref parameter.
        /// </summary>
        private Android.Gms.Ads.AdView? adView;
        [BindView(Resource.Id.viewPager)]
        AndroidX.ViewPager.Widget.ViewPager viewPager;
        [BindView(Resource.Id.bottomNavigation)]
        public BottomNavigationView bottomNavigation;
        [BindView(Resource.Id.coordinatorLayout)]
        public CoordinatorLayout coordinatorLayout;
        [BindView(Resource.Id.bannerContainer)]
        private FrameLayout bannerContainer;
        /// <summary>
        /// Set at the end of OnCreate to the newest instance.
        /// </summary>
        public static MainActivity Instance { get; set; }

        public Common.ConsentManager ConsentManager { get; set; }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            DoubleClickToCloseView = true;
            OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.hold);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ActivityMain);
            // Cheeseknife.Bind fills the [BindView] fields, so it must follow SetContentView and
            // come before any use of viewPager, bottomNavigation or bannerContainer below.
            Cheeseknife.Bind(this);
            ViewModel.ShowInitialViewModelsCommand.Execute();
            // With four pages, a limit of 4 keeps every page's fragment alive once created, so
            // switching tabs does not recreate them.
            viewPager.OffscreenPageLimit = 4;
            viewPager.AddOnPageChangeListener(this);
            bottomNavigation.SetOnItemSelectedListener(this);
            ConsentManager = new Common.ConsentManager(this);
            ConsentManager.RequestConsentInfoUpdate();
            // Depends on bannerContainer having been bound above.
            SetBannerAd(bannerContainer, ref adView);
            Instance = this;
        }

        public override void OnBackPressed()
        {
            ViewModel.logger.LogTrace($"{TAG}.OnBackPressed");

            // Back first closes the favorites add/edit panel if it is open; only a press with the
            // panel closed reaches the base behaviour. FavoriteFragment.Instance must already be
            // set for this check.
            if (FavoriteFragment.Instance.ViewModel.IsAddOrEditPanelVisible)
            {
                FavoriteFragment.Instance.ViewModel.IsAddOrEditPanelVisible = false;
                return;
            }
            base.OnBackPressed();
        }

        public bool OnNavigationItemSelected(Android.Views.IMenuItem menuItem)
        {
            ViewModel.logger.LogTrace($"{TAG}.OnNavigationItemSelected", menuItem.ItemId.ToString());
            // Menu items map to page indexes 0 to 3. An unknown id leaves the page unchanged, but
            // the tap is still accepted by returning true.
            switch (menuItem.ItemId)
            {
                case Resource.Id.fragment_generator:
                    // Passing false jumps straight to the page. When the page changes,
                    // OnPageSelected updates the toolbar and the checked item.
                    viewPager.SetCurrentItem(0, false);
                    break;
                case Resource.Id.fragment_list:
                    viewPager.SetCurrentItem(1, false);
                    break;
                case Resource.Id.fragment_favorites:
                    viewPager.SetCurrentItem(2, false);
                    break;
                case Resource.Id.fragment_settings:
                    viewPager.SetCurrentItem(3, false);
                    break;
            }
            return true;
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public void OnPageSelected(int position)
        {
            ViewModel.logger.LogTrace($"{TAG}.OnPageSelected", position);
            switch (position)
            {
                case 0:
                    SetToolbar(ViewModel.GetTranslation(LanguageKey.Random), false, default(Color));
                    break;
                case 1:
                    SetToolbar("A - Z", false, default(Color));
                    // The list is revealed and animated only while it is not visible, so returning
                    // to the page does not replay the animation unless something hid the list
                    // again.
                    if (ListFragment.Instance.recyclerView.Visibility != Android.Views.ViewStates.Visible)
                    {
                        ListFragment.Instance.recyclerView.Visibility = Android.Views.ViewStates.Visible;
                        ListFragment.Instance.recyclerView.ScheduleLayoutAnimation();
                    }
                    break;
                case 2:
                    SetToolbar(ViewModel.GetTranslation(LanguageKey.Favorite), false, default(Color));
                    if (FavoriteFragment.Instance.recyclerView.Visibility != Android.Views.ViewStates.Visible)
                    {
                        FavoriteFragment.Instance.recyclerView.Visibility = Android.Views.ViewStates.Visible;
                        FavoriteFragment.Instance.recyclerView.ScheduleLayoutAnimation();
                    }
                    break;
                case 3:
                    SetToolbar(ViewModel.GetTranslation(LanguageKey.Settings), false, default(Color));
                    if (SettingsFragment.Instance.recyclerView.Visibility != Android.Views.ViewStates.Visible)
                    {
                        SettingsFragment.Instance.recyclerView.Visibility = Android.Views.ViewStates.Visible;
                        SettingsFragment.Instance.recyclerView.ScheduleLayoutAnimation();
                    }
                    break;
            }
            // The position is used directly as the menu index, which relies on the menu items
            // being in the same order as the pages.
            bottomNavigation.Menu.GetItem(position).SetChecked(true);
        }

        /// <summary>
        /// Creates the banner and hands it back through adView. It then sizes the banner for this
        /// activity with AndroidHelper.GetAdSize, attaches a BannerAdListener, and loads it with
        /// the shared consent-aware request from BaseAdManager.
        /// </summary>
        protected void SetBannerAd(FrameLayout bannerContainer, ref Android.Gms.Ads.AdView? adView)
        {
            ViewModel.logger.LogTrace($"{TAG}.SetBannerAd");
            adView = new Android.Gms.Ads.AdView(this);
            adView.AdUnitId = "YOUR_BANNER_AD_UNIT_ID";
            bannerContainer.AddView(adView);
            adView.AdSize = AndroidHelper.GetAdSize(this);
            adView.AdListener = new BannerAdListener(adView, this);
            adView.LoadAd(BaseAdManager.GetAdRequest());
        }
    }
}
