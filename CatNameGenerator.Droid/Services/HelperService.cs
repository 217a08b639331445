/*
 * Platform helpers behind IHelperService: app version, network state, opening the store listing,
 * composing e-mail and copying text to the clipboard. Work tied to an activity uses the MAUI
 * current activity, so most calls need one in the foreground. Failures are caught and turned into
 * fallbacks, toasts, return values or log entries instead of exceptions.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Java.Util;
using CatNameGenerator.Service;
using CatNameGenerator.Droid.Services;
using System;
using Application = Android.App.Application;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Networking;
using MvvmCross;
using Java.Text;
using AndroidX.Core.Content;
using Microsoft.Extensions.Logging;

namespace CatNameGenerator.Droid.Services
{
	public class HelperService : IHelperService
	{
		private readonly ILogger _logger;

		public Activity Context => Platform.CurrentActivity;

		public string TAG => this.GetType().Name;

		public HelperService()
		{
			var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
			_logger = loggerFactory.CreateLogger(this.GetType().Name);
		}

		public string VersionName {
			get
			{
				string result;

				try
				{
					result = Context.PackageManager.GetPackageInfo(Context.PackageName, 0).VersionName;
				}
				catch
				{
					// Any failure, including no current activity, yields 1.0.0.
					result = "1.0.0";
				}

				return result;
			}
		}

		public bool IsConnected
		{
			get
			{
				try
				{
					// Only full Internet access counts. Constrained, local or unknown access, or a
					// failed query, returns false.
					return Connectivity.NetworkAccess == NetworkAccess.Internet;
				}
				catch
				{
					return false;
				}
			}
		}

		public void ShowMarket()
		{
			try
			{
				_logger.LogTrace(TAG + ".ShowMarket");

				Intent intent = new(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + Context.PackageName));
				// NewTask is required because the intent is started from the application context,
				// not from an activity. If no app handles the market scheme, the browser fallback
				// opens the store web page.
				intent.AddFlags(ActivityFlags.NewTask);
				Application.Context.StartActivity(intent);
			}
			catch (ActivityNotFoundException)
			{
				ShowWebsite("http://play.google.com/store/apps/details?id=" + Context.PackageName);
			}
		}

		public void SendMail(string email, string subject)
		{
			_logger.LogTrace(TAG + ".SendMail");
			try
			{
				// SendTo with a mailto URI limits the choice to e-mail apps, and ExtraEmail takes
				// a string array even for a single address.
				var emailIntent = new Intent(Intent.ActionSendto);
				emailIntent.SetData(global::Android.Net.Uri.Parse("mailto:"));
				emailIntent.PutExtra(Intent.ExtraEmail, new string[] { email });
				emailIntent.PutExtra(Intent.ExtraSubject, subject);

				Platform.CurrentActivity.StartActivity(emailIntent);
			}
			catch (ActivityNotFoundException ex)
			{
				_logger.LogError(ex, "");
				Toast.MakeText(this.Context, this.Context.GetString(Resource.String.product_dialog_no_email), ToastLength.Short).Show();
			}
		}

		public bool CopyText(string text)
		{
			_logger.LogTrace(TAG + ".CopyText");
			try
			{

				ClipboardManager clipboard = (ClipboardManager)Context.GetSystemService(global::Android.Content.Context.ClipboardService);
				ClipData clip = ClipData.NewPlainText("Cat Name Generator", text);
				clipboard.PrimaryClip = clip;
			}
			catch (System.Exception ex)
			{
				// Any failure returns false so the caller can report that nothing was copied.
				_logger.LogError(ex, "");

				return false;
			}

			return true;
		}


		private void ShowWebsite(string url)
		{
            _logger.LogTrace(TAG + ".ShowWebsite");
            try
			{
				Intent intent = new(Intent.ActionView, global::Android.Net.Uri.Parse(url));
				intent.AddFlags(ActivityFlags.NewTask);

				// Errors, including no browser being available, are logged and swallowed, so a
				// failed fallback from ShowMarket shows the user nothing.
				Context.StartActivityForResult(intent, 0);
			}
			catch (System.Exception ex)
			{
				_logger.LogError(ex, "");
			}
		}
	}
}
