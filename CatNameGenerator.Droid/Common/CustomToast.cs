/*
 * Shows a toast with a custom layout. A static reference to the latest toast is kept so that a new
 * message cancels the previous one instead of queuing behind it.
 */
using AndroidX.AppCompat.App;
using Android.Widget;
using CatNameGenerator.Droid.Common;

namespace CatNameGenerator.Droid.Common
{
    public class CustomToast
    {
        private static Toast? currentToast;
        static public Toast? CurrentToast => currentToast;
        public static void Show(Android.Content.Context context, string message, ToastLength toastLength = ToastLength.Short)
        {
            if (currentToast != null)
            {
                currentToast.Cancel();
            }
            // The context must be an Activity, because both casts throw for any other context.
            var toast = ((Android.App.Activity)context).LayoutInflater.Inflate(Resource.Layout.custom_toast, ((Android.App.Activity)context).FindViewById<Android.Views.ViewGroup>(Resource.Id.linearLayout));
            toast.FindViewById<TextView>(Resource.Id.textView).Text = message;
            Toast newToast = new Toast(context) { Duration = toastLength, View = toast };
            newToast.Show();
            currentToast = newToast;
        }
    }
}
