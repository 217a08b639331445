/*
 * Launcher screen that checks for an app update before moving on. It asks the Play in-app update
 * manager for update info and starts the flow when an immediate update is available. In every
 * other case (no update, a failed query, an exception, or a return from the flow), Continue loads
 * an app-open ad. When that load finishes, its handler shows the ad if it can and otherwise
 * continues in the view model. If an ad was already stored, Continue waits two seconds and tries
 * to show it instead. The back button does nothing here.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using CatNameGenerator.Core.ViewModels;
using CatNameGenerator.Droid.Common;
using Microsoft.Extensions.Logging;
using Xamarin.Google.Android.Play.Core.AppUpdate;
using Xamarin.Google.Android.Play.Core.Tasks;

namespace CatNameGenerator.Droid.Views
{
    [Activity(Theme = "@style/AppTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class UpdateActivity : BaseActivity<UpdateViewModel>, IOnSuccessListener, IOnFailureListener
    {
        private IAppUpdateManager appUpdateManager;
        /// <summary>
        /// Wired to the handlers below in OnCreate and passed to the ad manager, so the load
        /// callback reaches this activity through them.
        /// </summary>
        public EventHandler OnAdLoadedEvent { get; set; }
        public EventHandler OnAdFailedToLoadEvent { get; set; }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ViewModel.logger.LogTrace($"{TAG}.OnActivityResult", requestCode);

            // Matches the request code given to StartUpdateFlowForResult in OnSuccess. The app
            // continues whatever the result code, so a declined or failed update still moves on.
            if (requestCode == 1155)
            {
                Continue();
            }

        }
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActivityUpdate);
            // Handlers are attached before the update check starts, because any branch can reach
            // Continue and pass these events on.
            OnAdLoadedEvent += OnAdLoadedEvent_Handler;
            OnAdFailedToLoadEvent += OnAdFailedToLoadEvent_Handler;
            try
            {
                appUpdateManager = AppUpdateManagerFactory.Create(this);
                Xamarin.Google.Android.Play.Core.Tasks.Task task = appUpdateManager.AppUpdateInfo;

                task.AddOnSuccessListener(this);
                task.AddOnFailureListener(this);
            }
            catch (System.Exception ex)
            {
                // If the update manager cannot be created or queried, the check is skipped and the
                // app continues.
                Android.Util.Log.Error(TAG, ex.Message);
                Continue();
            }
        }

        public override void OnBackPressed()
        {
            ViewModel.logger.LogTrace(TAG + ".OnBackPressed");
            // disable the back button
        }

        private void OnAdLoadedEvent_Handler(object? sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".OnAdLoadedEvent_Handler");
            // OnAdFailedToLoadEvent is passed as the continue handler for the ad's content
            // callback. If the ad cannot be shown, the view model continues at once.
            if (!MainApplication.AppOpenAdManager.ShowAdIfAvailable(OnAdFailedToLoadEvent))
            {
                ViewModel.Continue();
            }
        }

        private void OnAdFailedToLoadEvent_Handler(object? sender, EventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".OnAdFailedToLoadEvent_Handler");
            ViewModel.Continue();
        }
        private void Continue()
        {
            ViewModel.logger.LogTrace(TAG + ".Continue");
            // False means an ad was already stored and no load was started, so neither handler
            // will fire; the delayed show below covers that case.
            if (!MainApplication.AppOpenAdManager.FetchAdUpdateView(OnAdLoadedEvent, OnAdFailedToLoadEvent))
            {

                _ = System.Threading.Tasks.Task.Run(async () =>
                {
                    // The two-second wait runs on a pool thread, so showing the ad is sent back to
                    // the UI thread.
                    await System.Threading.Tasks.Task.Delay(2000);
                    RunOnUiThread(() =>
                    {
                        if (!MainApplication.AppOpenAdManager.ShowAdIfAvailable(OnAdFailedToLoadEvent))
                        {
                            ViewModel.Continue();
                        }

                    });

                });
            }
        }

        public void OnSuccess(Java.Lang.Object appUpdateInfo)
        {
            ViewModel.logger.LogTrace(TAG + ".OnSuccess");
            if (appUpdateInfo is AppUpdateInfo _appUpdateInfo)
            {
                // pop up immediate update dialog
                if (_appUpdateInfo.UpdateAvailability() == UpdateAvailability.UpdateAvailable
                    && _appUpdateInfo.IsUpdateTypeAllowed((int)AppUpdateType.Immediate))
                {


                    // Starts the immediate update flow; its outcome comes back through
                    // OnActivityResult with request code 1155.
                    appUpdateManager.StartUpdateFlowForResult(
                        _appUpdateInfo,
                        (int)AppUpdateType.Immediate, this, 1155);
                }
                else
                {
                    // No update is available, or the immediate type is not allowed, so the app
                    // goes on to the ad step.
                    Continue();
                }


            }
        }
        public void OnFailure(Java.Lang.Exception ex)
        {
            ViewModel.logger.LogTrace(TAG + ".OnFailure", ex);
            ViewModel.logger.LogError(ex, "");
            // A failed update query is logged and then treated like no update.
            Continue();
        }
    }
}
