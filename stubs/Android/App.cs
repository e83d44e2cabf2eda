// Stand-in for the Android application framework (Android.App, Android.Content, Android.OS, Android.Net,
// Android.Util): what the app calls, with the host's part done by Device.
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using AndroidX.Lifecycle;

namespace Android
{
    public static class Resource
    {
        public static class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.App
{
    public sealed class ApplicationAttribute : Attribute;

    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1 }

    public class Application : Content.Context
    {
        internal readonly List<Activity> Activities = [];
        internal readonly List<string> Screen = [];
        internal readonly List<IActivityLifecycleCallbacks> Callbacks = [];
        internal readonly Lifecycle ProcessLifecycle = new();
        internal readonly Content.ClipboardManager Clipboard = new();
        internal AndroidX.AppCompat.App.AlertDialog LastDialog;
        internal Google.Android.Material.Snackbar.Snackbar LastSnackbar;

        public Application() => Context = this;
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : this() { }

        public static Content.Context Context { get; private set; }

        public virtual void OnCreate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, OS.Bundle savedInstanceState);
            void OnActivityStarted(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityStopped(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, OS.Bundle outState);
            void OnActivityDestroyed(Activity activity);
        }
    }

    public class Activity : Content.Context
    {
        private View _contentView;

        public Content.Intent Intent { get; set; }
        public string Title { get; set; }
        public LayoutInflater LayoutInflater => new();

        internal void Create()
        {
            OnCreate(null);
            Created();
        }

        internal virtual void Created() { }

        internal void Destroy() => OnDestroy();

        protected virtual void OnCreate(OS.Bundle savedInstanceState) { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Content.Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void InvalidateOptionsMenu() { }

        public void SetContentView(int layoutResId) => _contentView = LayoutInflater.Inflate(layoutResId, null);
        public T FindViewById<T>(int id) where T : View => _contentView?.FindViewById<T>(id);
        public View FindViewById(int id) => _contentView?.FindViewById(id);
        internal View FindViewById(int id, Type type) => _contentView?.FindViewById(id, type);

        public void Finish() => Device.Finish(this);
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        /// <summary>
        /// requestCode is ignored and no result ever reaches OnActivityResult, unlike Android.
        /// </summary>
        public void StartActivityForResult(Content.Intent intent, int requestCode) => StartActivity(intent);

        /// <summary>
        /// Runs the action at once on the calling thread under a lock, while Android posts it to
        /// the UI thread unless the caller is already on it.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            lock (Device.Ui)
                action();
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";

        public string PackageName => Device.Manifest("package");
        public PackageManager PackageManager { get; } = new();
        public Resources Resources { get; } = new();

        public string GetString(int resId) => Device.GetString(resId);

        /// <summary>
        /// Any name other than the clipboard gives an InputMethodManager here; Android returns the
        /// service matching the name, or null for an unknown one.
        /// </summary>
        public object GetSystemService(string name) =>
            name == ClipboardService ? ((App.Application)App.Application.Context).Clipboard : new InputMethodManager();

        public void StartActivity(Intent intent) => Device.StartActivity(intent);
    }

    [Flags]
    public enum ActivityFlags { ClearTask = 0x8000, ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";

        private readonly Dictionary<string, object> _extras = [];

        public Intent(string action, Net.Uri uri = null) => (Action, Data) = (action, uri);
        public Intent(Context context, Type type) => ComponentType = type;

        public string Action { get; }
        public Net.Uri Data { get; private set; }
        public Type ComponentType { get; }
        public ActivityFlags Flags { get; private set; }
        public OS.Bundle Extras { get; private set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        /// <summary>
        /// The array is stored as one comma-joined string, where Android keeps a string array.
        /// </summary>
        public Intent PutExtra(string name, string[] value) { _extras[name] = string.Join(",", value); return this; }
        public Intent PutExtras(OS.Bundle extras) { Extras = extras; return this; }

        public override string ToString() => string.Join(" ", new[] { Action, Data?.ToString() }.Concat(_extras.Select(e => $"{e.Key}={e.Value}")));
    }

    public class ActivityNotFoundException(string message) : Java.Lang.Exception(message);

    public class ClipboardManager
    {
        public ClipData PrimaryClip { get; set; }
    }

    public class ClipData(string text)
    {
        public static ClipData NewPlainText(string label, string text) => new(text);
        /// <summary>
        /// The index is ignored; Android throws for an index past the items.
        /// </summary>
        public Item GetItemAt(int index) => new(text);

        public class Item(string text)
        {
            public string Text { get; } = text;
        }
    }

    public interface IDialogInterface;

    public interface IDialogInterfaceOnShowListener
    {
        void OnShow(IDialogInterface dialog);
    }

    public enum DialogButtonType { Positive = -1, Negative = -2 }

    public class DialogClickEventArgs(int which) : EventArgs
    {
        public int Which { get; } = which;
    }

    public class DialogMultiChoiceClickEventArgs(int which, bool isChecked) : DialogClickEventArgs(which)
    {
        public bool IsChecked { get; } = isChecked;
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple, SingleTop }

    public enum ScreenOrientation { Unspecified, Portrait }

    public class PackageManager
    {
        /// <summary>
        /// Ignores the package name and flags and never throws NameNotFoundException, as Android
        /// does for an unknown package.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new() { VersionName = Device.VersionName };
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new();

        public int GetIdentifier(string name, string defType, string defPackage) => Device.Identifier(name, defType);
    }

    public class ColorStateList(Graphics.Color color)
    {
        public static ColorStateList ValueOf(Graphics.Color color) => new(color);
    }
}

namespace Android.OS
{
    public class Bundle
    {
        private readonly Dictionary<string, string> _values = [];

        public void PutString(string key, string value) => _values[key] = value;
        public string GetString(string key, string defaultValue) => _values.GetValueOrDefault(key, defaultValue);
    }

    public enum BuildVersionCodes { N = 24, Q = 29, UpsideDownCake = 34 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed here; Android reports the device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake;
        }
    }
}

namespace Android.Net
{
    public class Uri(string text)
    {
        public static Uri Parse(string text) => new(text);
        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Writes to the console instead of logcat and always returns 0.
        /// </summary>
        public static int Error(string tag, string message)
        {
            Console.WriteLine($"E/{tag}: {message}");
            return 0;
        }
    }

    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed values here, where Android gives the display's real metrics.
        /// </summary>
        public int WidthPixels => 1080;
        public float Density => 2.75f;
    }
}

namespace Android.Locations
{
    public class Location;
}
