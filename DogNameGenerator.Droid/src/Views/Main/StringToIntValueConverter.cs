/*
 * Turns a drawable resource name into its resource id in the current activity's package; null or
 * empty gives 0, as does a name Android cannot find.
 */
using System.Globalization;
using Microsoft.Maui.ApplicationModel;
using MvvmCross.Converters;

namespace DogNameGenerator.Droid.Views.Main;

public class StringToIntValueConverter : MvxValueConverter<string, int>
{
    protected override int Convert(string? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }

        return Platform.CurrentActivity.Resources.GetIdentifier(value, "drawable", Platform.CurrentActivity.PackageName);
    }
}
