using System;
using Android.Runtime;
using _Microsoft.Android.Resource.Designer;

namespace CatNameGenerator.Droid
{
	public partial class Resource : ResourceConstant
	{
	}
}

namespace Android.Gms.Ads.Hack
{
	public abstract class FixedAppOpenAdLoadCallback : global::Android.Gms.Ads.AppOpen.AppOpenAd.AppOpenAdLoadCallback
	{
		static Delegate cb_onAdLoaded;

		protected FixedAppOpenAdLoadCallback()
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.android.gms.ads.appopen']/class[@name='AppOpenAd.AppOpenAdLoadCallback']/method[@name='onAdLoaded' and count(parameter)=1 and parameter[1][@type='com.google.android.gms.ads.appopen.AppOpenAd']]"
		[global::Android.Runtime.Register("onAdLoaded", "(Lcom/google/android/gms/ads/appopen/AppOpenAd;)V", "GetOnAdLoadedHandler")]
		public virtual unsafe void OnAdLoaded(global::Android.Gms.Ads.AppOpen.AppOpenAd? appOpenAd)
		{
		}

		static Delegate GetOnAdLoadedHandler()
		{
			if (cb_onAdLoaded == null)
				cb_onAdLoaded = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_onAdLoaded);
			return cb_onAdLoaded;
		}

		static void n_onAdLoaded(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var callback = global::Java.Lang.Object.GetObject<FixedAppOpenAdLoadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var appOpenAd = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.AppOpen.AppOpenAd>(native_p0, JniHandleOwnership.DoNotTransfer);
			callback.OnAdLoaded(appOpenAd);
		}
	}
}

namespace Android.Gms.Ads.Hack
{
	public abstract class FixedInterstitialAdLoadCallback : global::Android.Gms.Ads.Interstitial.InterstitialAdLoadCallback
	{
		static Delegate cb_onAdLoaded;

		protected FixedInterstitialAdLoadCallback()
		{
		}

		[global::Android.Runtime.Register("onAdLoaded", "(Lcom/google/android/gms/ads/interstitial/InterstitialAd;)V", "GetOnAdLoadedHandler")]
		public virtual unsafe void OnAdLoaded(global::Android.Gms.Ads.Interstitial.InterstitialAd? interstitialAd)
		{
		}

		static Delegate GetOnAdLoadedHandler()
		{
			if (cb_onAdLoaded == null)
				cb_onAdLoaded = JNINativeWrapper.CreateDelegate((Action<IntPtr, IntPtr, IntPtr>)n_onAdLoaded);
			return cb_onAdLoaded;
		}

		static void n_onAdLoaded(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			var callback = global::Java.Lang.Object.GetObject<FixedInterstitialAdLoadCallback>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var interstitialAd = global::Java.Lang.Object.GetObject<global::Android.Gms.Ads.Interstitial.InterstitialAd>(native_p0, JniHandleOwnership.DoNotTransfer);
			callback.OnAdLoaded(interstitialAd);
		}
	}
}
