/*
 * Base class for the app's MvvmCross activities. It provides toolbar setup, menu icon tinting,
 * RecyclerView tuning and back-button handling, and logs through the view model's logger. OnCreate
 * passes the activity to the MAUI platform layer, which services reading the current activity
 * depend on. Back presses, including the toolbar's home arrow, either use the default behaviour
 * or, when DoubleClickToCloseView is set, need a second press within two seconds to finish the
 * activity.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.Droid.Common;
using CatNameGenerator.Model;
using Google.Android.Material.AppBar;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace CatNameGenerator.Droid.Views
{
    public abstract class BaseActivity<T> : MvxActivity<T> where T : class, IMvxViewModel
    {
        private bool _doubleBackToExitPressedOnce = false;

        /// <summary>
        /// This is null when the view model is not a BaseViewModel. The helpers below read its
        /// logger without a check, so subclasses need a view model derived from BaseViewModel.
        /// </summary>
        public new BaseViewModel BaseViewModel => ViewModel as BaseViewModel;
        public string TAG => GetType().Name;

        public bool DoubleClickToCloseView { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Registers this activity and its saved state with the MAUI platform layer, which is
            // what Platform.CurrentActivity in PopupService reads.
            Microsoft.Maui.ApplicationModel.Platform.Init(this, bundle);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            BaseViewModel.logger.LogTrace($"{TAG}.OnOptionsItemSelected", item.ItemId.ToString());
            // The toolbar's up arrow arrives as the Home item and is handled exactly like the
            // system back button, including the double-press rule.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                OnBackPressed();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            BaseViewModel.logger.LogTrace($"{TAG}.{nameof(OnBackPressed)}");
            if (DoubleClickToCloseView)
            {
                DoubleClickToClose();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        protected void UpdateMenuItemColor(IMenuItem menuItem, Android.Graphics.Color color)
        {
            BaseViewModel.logger.LogTrace($"{TAG}.{nameof(UpdateMenuItemColor)}");
            // Android Q and later use BlendModeColorFilter, and earlier versions use the
            // PorterDuff overload. Both use SrcAtop, so the given color replaces the icon's color
            // inside its shape.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
            {
                menuItem?.Icon.SetColorFilter(new Android.Graphics.BlendModeColorFilter(color, Android.Graphics.BlendMode.SrcAtop));
            }
            else
            {
                menuItem?.Icon.SetColorFilter(color, Android.Graphics.PorterDuff.Mode.SrcAtop);
            }
        }

        protected void OptimizeRecyclerView(RecyclerView recyclerView)
        {
            BaseViewModel.logger.LogTrace($"{TAG}.{nameof(OptimizeRecyclerView)}");
            recyclerView.HasFixedSize = true;
            // Fixed size tells RecyclerView that changes to items do not resize the list itself.
            // Up to 20 off-screen item views are kept in the cache before being recycled.
            recyclerView.SetItemViewCacheSize(20);
        }

        public void SetToolbar(string title, bool isArrowVisible = false, Android.Graphics.Color color = default)
        {
            try
            {
                BaseViewModel.logger.LogTrace($"{TAG}.{nameof(SetToolbar)}");
                var toolBar = FindViewById<MaterialToolbar>(Resource.Id.toolbar);
                if (toolBar != null)
                {
                    SetSupportActionBar(toolBar);
                    SupportActionBar.SetDisplayHomeAsUpEnabled(isArrowVisible);
                    // default(Color) is treated as "no color given" and replaced with white, so a
                    // caller that passes fully transparent black also gets white icons.
                    var iconColor = color == default ? Android.Graphics.Color.White : color;
                    AndroidHelper.SetColorFilter(toolBar.NavigationIcon, iconColor);
                    AndroidHelper.SetColorFilter(toolBar.OverflowIcon, iconColor);
                    // The action bar's own title is hidden, and the title is set on the toolbar
                    // instead.
                    SupportActionBar.SetDisplayShowTitleEnabled(false);
                    toolBar.Title = title;
                }
                else
                {
                    BaseViewModel.logger.LogError($"{TAG} Toolbar is null");
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.logger.LogError(ex, "");
            }
        }

        private void DoubleClickToClose()
        {
            BaseViewModel.logger.LogError($"{TAG}.{nameof(DoubleClickToClose)}");
            // The first press sets the flag and shows a toast, and a second press while the flag
            // is set finishes the activity. A background task clears the flag after 2000 ms. For
            // example, presses 1.5 s apart exit, while presses 2.5 s apart only show the toast
            // again.
            if (_doubleBackToExitPressedOnce)
            {
                this.Finish();
                return;
            }
            else
            {
                _doubleBackToExitPressedOnce = true;
                BaseViewModel.ShowToast(GetString(Resource.String.press_second_time_to_exit));
                Task.Run(async () =>
                {
                    await Task.Delay(2000);
                    _doubleBackToExitPressedOnce = false;
                });
            }
        }

    }
}
