/*
 * Drives the random-name tab. It has three image buttons that step back, draw the next name and
 * mark a favorite, and each one scales up when pressed and back down when released. The toolbar
 * holds a single gender toggle. Touch handlers call PrevCommand, NextCommand and FavoriteCommand
 * on GeneratorViewModel, and a draw also replays a text animation on the name label. The view
 * model raises LoadAdsEvent to prefetch an interstitial ad, and ShowAdEvent when an ad may be
 * shown before ContinueCommand runs. Button handlers, view-model events and the menu provider are
 * all hooked up while the view is being created and all removed in OnDestroyView.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using CatNameGenerator.Core;
using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.Droid.Listeners;
using CheeseBind;
using Microsoft.Extensions.Logging;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;

namespace CatNameGenerator.Droid.Views
{
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, FragmentHostViewType = typeof(MainActivity))]
    [Register("GeneratorFragment")]
    public class GeneratorFragment : BaseFragment<GeneratorViewModel>, IMenuProvider
    {
        /// <summary>
        /// These fields are read right after base.OnCreateView returns, so they must be bound by
        /// the time that call finishes.
        /// </summary>
        [BindView(Resource.Id.back_button)]
        private ImageView backImageView;

        [BindView(Resource.Id.draw_button)]
        private ImageView drawImageView;

        [BindView(Resource.Id.favorite_button)]
        private ImageView favoriteImageView;

        [BindView(Resource.Id.name_text_view)]
        private TextView nameTextView;

        protected override int FragmentId => Resource.Layout.fragment_generator;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            (Activity as MainActivity).SetToolbar(ViewModel.GetTranslation(Model.LanguageKey.Random));

            // Touch is used instead of Click so the handlers see both Down and Up and can animate
            // the press. OnDestroyView removes the same handler methods.
            backImageView.Touch += BackImageView_Click;
            drawImageView.Touch += DrawImageView_Click;
            favoriteImageView.Touch += FavoriteImageView_Click;

            // The UserVisibleHint setter skips the menu while Activity is null. This check adds
            // the menu for a tab that is already visible by the time its view is built.
            if (UserVisibleHint)
            {
                RequireActivity().AddMenuProvider(this);
            }

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // These subscriptions are paired with the removals in OnDestroyView, so each view of
            // the fragment holds one set of handlers.
            ViewModel.ShowAdEvent += ShowAdEvent_Handler;
            ViewModel.LoadAdsEvent += LoadAdsEvent_Handler;
        }

        public override void OnDestroyView()
        {
            backImageView.Touch -= BackImageView_Click;
            drawImageView.Touch -= DrawImageView_Click;
            favoriteImageView.Touch -= FavoriteImageView_Click;


            ViewModel.ShowAdEvent -= ShowAdEvent_Handler;
            ViewModel.LoadAdsEvent -= LoadAdsEvent_Handler;
            // Matches the add made in OnCreateView or in the setter, so the gender menu does not
            // stay on the activity after the view is gone.
            RequireActivity().RemoveMenuProvider(this);

            base.OnDestroyView();
        }

        public override bool UserVisibleHint
        {
            set
            {
                // Adds or removes the menu provider as the tab gains or loses visibility. With no
                // activity it only records the value.
                base.UserVisibleHint = value;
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

                // The menu offers the other gender. With Male selected it inflates the female item
                // tinted light pink. With Female selected it inflates the male item tinted light
                // blue. Any other SelectedGender leaves the menu empty.
                if (ViewModel.SelectedGender == Model.Gender.Male)
                {
                    inflater.Inflate(Resource.Menu.gender_female_menu, menu);

                    var itemGender = menu.FindItem(Resource.Id.action_gender_female);

                    AndroidHelper.SetColorFilter(itemGender?.Icon, Color.LightPink);
                }
                else if (ViewModel.SelectedGender == Model.Gender.Female)
                {
                    inflater.Inflate(Resource.Menu.gender_male_menu, menu);

                    var itemGender = menu.FindItem(Resource.Id.action_gender_male);

                    AndroidHelper.SetColorFilter(itemGender?.Icon, Color.LightBlue);
                }
            }
            catch (Exception ex)
            {
                // Errors here go to the Android log under TAG instead of the view model's logger.
                Android.Util.Log.Error(TAG, ex.Message);
            }
        }

        public bool OnMenuItemSelected(IMenuItem item)
        {
            ViewModel.logger.LogTrace(TAG + ".OnMenuItemSelected", item.ItemId.ToString());

            switch (item.ItemId)
            {
                // Each case sets the gender and then calls InvalidateOptionsMenu, so OnCreateMenu
                // runs again and swaps the toggle. For example, from Male, tapping the female item
                // calls SetGender(Female), and the rebuilt menu shows the light-blue male item.
                case Resource.Id.action_gender_female:
                    {
                        ViewModel.SetGender(Model.Gender.Female);
                        Activity.InvalidateOptionsMenu();
                        return true;
                    }
                case Resource.Id.action_gender_male:
                    {
                        ViewModel.SetGender(Model.Gender.Male);
                        Activity.InvalidateOptionsMenu();
                        return true;
                    }
            }

            return false;
        }

        private void DrawImageView_Click(object sender, View.TouchEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".DrawImageView_Click");
            // Only Down and Up are acted on, and Move or any other action falls through with no
            // effect. On Down the button grows to 120% of its size over 100 ms.
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    {
                        var imageView = (ImageView)sender;
                        imageView.Animate().ScaleX(1.2f).SetDuration(100).Start();
                        imageView.Animate().ScaleY(1.2f).SetDuration(100).Start();
                        break;
                    }
                case MotionEventActions.Up:
                    {

                        var imageView = (ImageView)sender;
                        // Cancel stops a grow animation that is still running, before the 100 ms
                        // shrink back to normal size starts.
                        imageView.Animate().Cancel();
                        imageView.Animate().ScaleX(1f).SetDuration(100).Start();
                        imageView.Animate().ScaleY(1f).SetDuration(100).Start();

                        // The command is executed before the name label's animation is restarted.
                        ViewModel.NextCommand.Execute();

                        RunAnimation();
                        break;
                    }
            }
        }

        private void BackImageView_Click(object sender, View.TouchEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".BackImageView_Click");
            // Uses the same press-and-release pattern as the draw button. Releasing runs
            // PrevCommand and plays no text animation.
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    {
                        var imageView = (ImageView)sender;
                        imageView.Animate().ScaleX(1.2f).SetDuration(100).Start();
                        imageView.Animate().ScaleY(1.2f).SetDuration(100).Start();
                        break;
                    }
                case MotionEventActions.Up:
                    {
                        var imageView = (ImageView)sender;
                        imageView.Animate().Cancel();
                        imageView.Animate().ScaleX(1f).SetDuration(100).Start();
                        imageView.Animate().ScaleY(1f).SetDuration(100).Start();

                        ViewModel.PrevCommand.Execute();
                        break;
                    }
            }
        }

        private void FavoriteImageView_Click(object sender, View.TouchEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".FavoriteImageView_Click");
            // Uses the same press-and-release pattern. Releasing runs FavoriteCommand.
            switch (e.Event.Action)
            {
                case MotionEventActions.Down:
                    {
                        var imageView = (ImageView)sender;
                        imageView.Animate().ScaleX(1.2f).SetDuration(100).Start();
                        imageView.Animate().ScaleY(1.2f).SetDuration(100).Start();
                        break;
                    }
                case MotionEventActions.Up:
                    {

                        var imageView = (ImageView)sender;
                        imageView.Animate().Cancel();
                        imageView.Animate().ScaleX(1f).SetDuration(100).Start();
                        imageView.Animate().ScaleY(1f).SetDuration(100).Start();

                        ViewModel.FavoriteCommand.Execute();
                        break;
                    }
            }
        }

        private void RunAnimation()
        {
            ViewModel.logger.LogTrace(TAG + ".RunAnimation");
            // The animation is loaded again on every call. Reset puts it at its start, and
            // ClearAnimation drops any run still going on the label, so quick repeated draws
            // restart it from the beginning.
            var animation = Android.Views.Animations.AnimationUtils.LoadAnimation(Activity, Resource.Animation.anim_generator_text);
            animation.Reset();
            nameTextView.ClearAnimation();
            nameTextView.StartAnimation(animation);
        }
        #endregion

        #region Event Handlers
        private void ShowAdEvent_Handler(object sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".ShowAdEvent_Handler");
            Activity.RunOnUiThread(() =>
            {
                // When an ad is shown, ContinueCommand is handed to its callback. When
                // ShowAdIfAvailable returns false, the command executes here at once, so the flow
                // continues whether or not an ad was ready.
                if (!MainApplication.InterstitialAdManager.ShowAdIfAvailable(new FullScreenContentCallback(ViewModel.ContinueCommand)))
                {
                    ViewModel.ContinueCommand.Execute();
                }
            });
        }

        private void LoadAdsEvent_Handler(object sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".LoadAdsEvent_Handler");
            // Only starts fetching an ad. Unlike ShowAdEvent_Handler, it does not switch to the UI
            // thread first.
            MainApplication.InterstitialAdManager.FetchAd();
        }
        #endregion
    }
}
