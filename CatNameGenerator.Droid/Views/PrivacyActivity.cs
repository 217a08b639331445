/*
 * Privacy screen bound to PrivacyViewModel. It sets DoubleClickToCloseView, inflates its layout
 * and binds views; everything else comes from the layout and the view model.
 */
using Android.App;
using Android.Content.PM;
using CatNameGenerator.Core.ViewModels;
using CheeseBind;

namespace CatNameGenerator.Droid.Views
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class PrivacyActivity : BaseActivity<PrivacyViewModel>
    {
        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            DoubleClickToCloseView = true;

            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActivityPrivacy);
            Cheeseknife.Bind(this);

        }
    }
}
