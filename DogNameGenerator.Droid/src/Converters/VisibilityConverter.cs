/*
 * Converts a bool into an MvvmCross visibility: true shows the view, and the binding parameter
 * decides how false hides it.
 */
#nullable enable
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using System;
using System.Globalization;

namespace DogNameGenerator.Droid.Converters;

public class VisibilityConverter : MvxBaseVisibilityValueConverter<bool>
{
    protected override MvxVisibility Convert(bool value, object? parameter, CultureInfo? culture)
    {
        if (parameter is null)
        {
            return value == false
                ? MvxVisibility.Collapsed
                : MvxVisibility.Visible;
        }
        else if (parameter.ToString() == "hidden")
        {
            return value == false
                ? MvxVisibility.Hidden
                : MvxVisibility.Visible;
        }

        // Any parameter other than "hidden" collapses the view, even when the value is true.
        return MvxVisibility.Collapsed;
    }
}
