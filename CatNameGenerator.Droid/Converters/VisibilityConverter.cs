/*
 * Maps a bound boolean to an MvvmCross visibility: true always gives Visible, and false gives
 * Collapsed unless the binding parameter's text is "hidden", in which case it gives Hidden so the
 * view keeps its layout space.
 */
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using System.Globalization;

namespace CatNameGenerator.Droid.Converters
{
    public class VisibilityConverter : MvxBaseVisibilityValueConverter<bool>
    {
        protected override MvxVisibility Convert(bool value, object parameter, CultureInfo culture)
        {
            if (parameter == null)
            {
                return !value ? MvxVisibility.Collapsed : MvxVisibility.Visible;
            }

            if (parameter.ToString() == "hidden")
            {
                return !value ? MvxVisibility.Hidden : MvxVisibility.Visible;
            }
            else
            {
                return !value ? MvxVisibility.Collapsed : MvxVisibility.Visible;
            }
        }
    }
}
