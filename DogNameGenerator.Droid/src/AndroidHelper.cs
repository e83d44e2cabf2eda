/*
 * Static Android helpers: one tints a drawable with the colour-filter API that suits the running
 * OS version, and one sizes an adaptive banner ad to the screen width.
 */
using Android.Content;
using Android.Gms.Ads;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace DogNameGenerator.Droid;

public class AndroidHelper
{
    public static void SetColorFilter(Drawable drawable, Color color)
    {
        // API 29 and later use BlendModeColorFilter, older versions use the PorterDuff overload,
        // and a null drawable is skipped.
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
        var widthPixels = context.Resources.DisplayMetrics.WidthPixels;
        var density = context.Resources.DisplayMetrics.Density;
        // Pixels divided by density gives the width in dp, and the cast truncates it: 1080 px at
        // density 2.75 is 392.7, so 392.
        var adWidth = (int)(widthPixels / density);
        return AdSize.GetCurrentOrientationAnchoredAdaptiveBannerAdSize(context, adWidth);
    }
}
