// Stand-in for the Android system and the phone's screen: it starts activities, reads the app's
// manifest and Resources/ beside the program, and writes each thing a person would see as one line.
using System.Reflection;
using System.Xml.Linq;
using _Microsoft.Android.Resource.Designer;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.AppCompat.App;
using Google.Android.Material.Snackbar;
using Java.Util;

namespace Android
{
    public static class Device
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly string ResourcesDir = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<int, string> Names = typeof(ResourceConstant).GetNestedTypes()
            .SelectMany(t => t.GetFields()).ToDictionary(f => (int)f.GetValue(null), f => f.Name);
        private static readonly Dictionary<string, string> TagsOfIds = Directory.GetFiles(Path.Combine(ResourcesDir, "layout"))
            .SelectMany(f => XDocument.Load(f).Descendants()).Where(e => e.Attribute(AndroidNs + "id") != null)
            .GroupBy(IdName).ToDictionary(g => g.Key, g => g.First().Name.LocalName);

        // Activities, fragments and the host run their UI work one at a time under this lock.
        public static readonly object Ui = new();

        private static Application App => (Application)Application.Context;

        public static List<Activity> Activities => App.Activities;
        public static Activity Current { get { lock (Ui) return App.Activities.LastOrDefault(); } }
        public static List<string> Screen => App.Screen;
        public static AlertDialog LastDialog { get => App.LastDialog; internal set => App.LastDialog = value; }
        public static Snackbar LastSnackbar { get => App.LastSnackbar; internal set => App.LastSnackbar = value; }

        public static void Show(string line)
        {
            line = string.Join(" ", line.Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
            lock (Screen)
                Screen.Add(line);
            Console.WriteLine(line);
        }

        public static Activity Launch(Type activityType) => StartActivity(new Intent(Application.Context, activityType));

        internal static Activity StartActivity(Intent intent)
        {
            // An intent with no component type is not resolved to a matching activity as Android
            // would resolve it; it is only written to the screen, and null is returned.
            if (intent.ComponentType == null)
            {
                Show($"intent: {intent}");
                return null;
            }
            lock (Ui)
            {
                var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
                activity.Intent = intent;
                if (intent.Flags.HasFlag(ActivityFlags.NewTask | ActivityFlags.ClearTask))
                    App.Activities.ToList().ForEach(a => Finish(a));
                App.Activities.Add(activity);
                Show($"screen: {intent.ComponentType.Name}");
                activity.Create();
                App.Callbacks.ForEach(c => { c.OnActivityCreated(activity, null); c.OnActivityStarted(activity); c.OnActivityResumed(activity); });
                if (App.Activities.Count == 1)
                    App.ProcessLifecycle.Start();
                return activity;
            }
        }

        internal static void Finish(Activity activity)
        {
            lock (Ui)
            {
                if (!App.Activities.Remove(activity))
                    return;
                activity.Destroy();
                App.Callbacks.ForEach(c => { c.OnActivityPaused(activity); c.OnActivityStopped(activity); c.OnActivityDestroyed(activity); });
                Show($"screen: {Current?.GetType().Name ?? "closed"}");
            }
        }

        internal static int Id(string name) => (int)typeof(ResourceConstant.Id).GetField(name).GetValue(null);

        internal static int Identifier(string name, string type) =>
            (int?)typeof(ResourceConstant).GetNestedTypes().First(t => t.Name.Equals(type, StringComparison.OrdinalIgnoreCase))
                .GetField(name)?.GetValue(null) ?? 0;

        internal static XElement Resource(string folder, int id) => XDocument.Load(Path.Combine(ResourcesDir, folder, Names[id] + ".xml")).Root;

        /// <summary>
        /// Only the Polish folder or the default one is chosen, while Android picks among all
        /// values- folders by the device's full locale and other qualifiers.
        /// </summary>
        internal static string GetString(int id) =>
            XDocument.Load(Path.Combine(ResourcesDir, Locale.Default.Language == "pl" ? "values-pl" : "values", "strings.xml"))
                .Root.Elements().First(e => (string)e.Attribute("name") == Names[id]).Value;

        internal static string Manifest(XName attribute) =>
            (string)XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute(attribute);

        internal static string VersionName => Manifest(AndroidNs + "versionName");

        // A view is made with the type its layout gives, or else the type that was asked for.
        internal static View CreateView(int id, Type asked)
        {
            var type = Names.TryGetValue(id, out var name) && TagsOfIds.TryGetValue(name, out var tag) ? ViewType(tag) : null;
            var view = (View)Activator.CreateInstance(type != null && asked.IsAssignableFrom(type) ? type : asked);
            view.Id = id;
            return view;
        }

        internal static View Inflate(int layoutId)
        {
            var root = Resource("layout", layoutId);
            // Only the root element becomes a view, and its children are not built as Android's
            // inflater builds them.
            var view = (View)Activator.CreateInstance(ViewType(root.Name.LocalName) ?? typeof(ViewGroup));
            view.Id = root.Attribute(AndroidNs + "id") == null ? 0 : Id(IdName(root));
            return view;
        }

        internal static Type ViewType(string tag) => typeof(Device).Assembly.GetTypes()
            .FirstOrDefault(t => t.Name == tag.Split('.').Last() && typeof(View).IsAssignableFrom(t));

        internal static string IdName(XElement element) => ((string)element.Attribute(AndroidNs + "id")).Split('/').Last();
    }
}
