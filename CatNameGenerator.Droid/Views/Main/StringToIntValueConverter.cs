/*
 * Binding converter that turns a drawable resource name into its resource id, looked up in the
 * current activity's package. Null or empty names give 0.
 */
using MvvmCross.Converters;

namespace CatNameGenerator.Droid.Views.Main
{
    public class StringToIntValueConverter : MvxValueConverter<string, int>
    {
        protected override int Convert(string value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value)) return 0;
            // GetIdentifier also returns 0 when no drawable has that name.
            return Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.Resources.GetIdentifier(value, "drawable", Microsoft.Maui.ApplicationModel.Platform.CurrentActivity.PackageName);
        }
    }
}
