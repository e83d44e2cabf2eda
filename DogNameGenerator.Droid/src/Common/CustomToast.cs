/*
 * Shows a toast with a custom layout, keeping at most one on screen: the static field holds the
 * last toast and each call cancels it before showing the new one.
 */
using Android.Widget;
using Android.Content;
using Android.App;
using Android.Views;

namespace DogNameGenerator.Droid.Common;

public class CustomToast
{
    private static Toast? currentToast;

    public static Toast? CurrentToast => currentToast;
    
    public static void Show(Context context, string message, ToastLength toastLength = ToastLength.Short)
    {
        if (currentToast!= null)
        {
            currentToast.Cancel();
        }
        
        // The context is cast to Activity here, so callers must pass an activity.
        var layout = ((Activity)context).LayoutInflater.Inflate(Resource.Layout.activity_toast, (ViewGroup)((Activity)context).FindViewById(Resource.Id.toasty));
        var text = (TextView)layout.FindViewById(Resource.Id.text)!;
        text.Text = message;
        
        Toast? toast = new Toast(context)
        {
            Duration = toastLength,
            View = layout
        };
        toast.Show();

        currentToast = toast;
    }
}
