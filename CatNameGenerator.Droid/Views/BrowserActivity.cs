/*
 * Shows the app's privacy policy page in a WebView inside a portrait, single-top activity. It sets
 * the layout, injects the web view with Cheeseknife, adds a back-arrow toolbar titled with the
 * translated privacy policy text and tinted deep black, then loads the fixed policy address.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using CatNameGenerator.Core.ViewModels;
using CheeseBind;
using Google.Android.Material.AppBar;
using Google.Android.Material.Dialog;
using Google.Android.Material.Switch;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using Android.Graphics;
using AndroidX.Core.Content;

namespace CatNameGenerator.Droid.Views
{
    [Activity(Theme = "@style/BrowserTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class BrowserActivity : BaseActivity<BrowserViewModel>
    {
        [BindView(Resource.Id.webView)] private WebView webView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_privacy);
            Cheeseknife.Bind(this);

            SetToolbar(ViewModel.GetTranslation(Model.LanguageKey.PrivacyPolicy), true, new Color(ContextCompat.GetColor(this, Resource.Color.deep_black)));

            webView.LoadUrl("https://www.apps.example/apps/cat-name-generator/privacy-policy.html");
            // A plain WebViewClient keeps link navigation inside this WebView instead of handing
            // it to an external browser.
            webView.SetWebViewClient(new WebViewClient());
        }
    }
}
