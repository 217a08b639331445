/*
 * Offers two static helpers for views: tinting a drawable with a colour, and sizing an anchored
 * adaptive banner ad to the screen width.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using Java.Lang.Reflect;
using Android.Gms.Ads;
using Android.Gms.Ads.AppOpen;
using AndroidX.Activity;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using AndroidX.Core.Content;
using Application = Android.App.Application;

namespace CatNameGenerator.Droid
{
	public class AndroidHelper
	{
		public static void SetColorFilter(Drawable drawable, Color color)
		{
			// BlendModeColorFilter exists from API 29 (Q), so older devices take the PorterDuff
			// overload instead. Both use source-atop, so only the drawable's opaque pixels change
			// colour, and a null drawable is skipped.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
			{
				drawable?.SetColorFilter(new BlendModeColorFilter(color, BlendMode.SrcAtop));
			}
			else
			{
				drawable?.SetColorFilter(color, PorterDuff.Mode.SrcAtop);
			}
		}

		public static AdSize GetAdSize(Context context)
		{
			var width = context.Resources.DisplayMetrics.WidthPixels;
			var density = context.Resources.DisplayMetrics.Density;
			// The ad API expects density-independent pixels: a 1080 px wide screen at density 2.75
			// gives (int)392.7 = 392.
			var adWidth = (int)(width / density);
			return AdSize.GetCurrentOrientationAnchoredAdaptiveBannerAdSize(context, adWidth);
		}
	}
}
