// Stand-in for Android's views and widgets (Android.Views, Android.Widget, Android.Graphics, Android.Text,
// Android.Webkit): a view asked for by id is made on first request and kept; touches, clicks and checks can
// be raised on it; toasts and web pages are written to the screen.
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum MotionEventActions { Down = 0, Up = 1 }

    public class MotionEvent(MotionEventActions action)
    {
        public MotionEventActions Action { get; } = action;
    }

    public class View : Java.Lang.Object
    {
        private readonly Dictionary<int, View> _views = [];

        public View() { }
        public View(Context context) { }

        public int Id { get; set; }
        public ViewStates Visibility { get; set; }
        public object Tag { get; set; }
        public string ContentDescription { get; set; }

        public event EventHandler Click;
        public event EventHandler LongClick;
        public event EventHandler<TouchEventArgs> Touch;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            // Returns true even when no Click handler is attached, where Android's performClick
            // returns false if no click listener ran.
            return true;
        }

        public bool DispatchTouchEvent(MotionEvent e)
        {
            Touch?.Invoke(this, new TouchEventArgs(e));
            return true;
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id, typeof(T));
        public View FindViewById(int id) => FindViewById(id, typeof(View));

        internal View FindViewById(int id, Type type)
        {
            // An id with no view here never gives null: a new view comes from Device.CreateView
            // and is kept. Android returns null for such an id.
            lock (_views)
                return _views.TryGetValue(id, out var view) ? view : _views[id] = Device.CreateView(id, type);
        }

        internal virtual IEnumerable<View> Descendants() => _views.Values.SelectMany(v => v.Descendants().Prepend(v));

        public ViewPropertyAnimator Animate() => new();
        public void StartAnimation(Animation animation) { }
        public void ClearAnimation() { }
        public void SetBackgroundColor(Color color) { }
        public void SetBackgroundResource(int resId) { }

        public class TouchEventArgs(MotionEvent e) : EventArgs
        {
            public MotionEvent Event { get; } = e;
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = [];

        public int ChildCount => _children.Count;
        public void AddView(View child) => _children.Add(child);
        public View GetChildAt(int index) => _children[index];

        internal override IEnumerable<View> Descendants() => base.Descendants().Concat(_children.SelectMany(v => v.Descendants().Prepend(v)));
    }

    public class ViewPropertyAnimator
    {
        public ViewPropertyAnimator ScaleX(float value) => this;
        public ViewPropertyAnimator ScaleY(float value) => this;
        public ViewPropertyAnimator SetDuration(long duration) => this;
        public void Start() { }
        public void Cancel() { }
    }

    public class LayoutInflater
    {
        /// <summary>
        /// Both overloads ignore root and attachToRoot and return the inflated view. In Android, a
        /// non-null root is attached to by default, and then the root is returned.
        /// </summary>
        public View Inflate(int resource, ViewGroup root) => Device.Inflate(resource);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Device.Inflate(resource);
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        Drawable Icon { get; }
        View ActionView { get; }
        IMenuItem SetChecked(bool isChecked);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
    }

    internal class MenuItem(int itemId, View actionView = null) : IMenuItem
    {
        public int ItemId { get; } = itemId;
        public Drawable Icon { get; } = new();
        public View ActionView { get; } = actionView;
        public IMenuItem SetChecked(bool isChecked) => this;
    }

    internal class Menu : IMenu
    {
        internal readonly List<IMenuItem> Items = [];

        /// <summary>
        /// An unknown id adds a new item instead of giving null as Android does.
        /// </summary>
        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id) ?? Add(new MenuItem(id));

        public IMenuItem GetItem(int index)
        {
            // An index past the end pads the list with id-0 items, where Android throws.
            while (Items.Count <= index)
                Add(new MenuItem(0));
            return Items[index];
        }

        internal IMenuItem Add(IMenuItem item)
        {
            Items.Add(item);
            return item;
        }
    }

    public class MenuInflater
    {
        private static readonly System.Xml.Linq.XNamespace AppNs = "http://schemas.android.com/apk/res-auto";

        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (var item in Device.Resource("menu", menuRes).Elements())
            {
                var actionView = (string)item.Attribute(AppNs + "actionViewClass");
                ((Menu)menu).Add(new MenuItem(Device.Id(Device.IdName(item)),
                    actionView == null ? null : (View)Activator.CreateInstance(Device.ViewType(actionView))));
            }
        }
    }
}

namespace Android.Views.Animations
{
    public class Animation
    {
        public void Reset() { }
    }

    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) => new();
    }
}

namespace Android.Views.InputMethods
{
    public enum ShowFlags { Implicit = 1 }

    public class InputMethodManager
    {
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast(Context context)
    {
        private string _text;

        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new(context) { _text = text, Duration = duration };

        public void Show() => Device.Show($"toast: {_text ?? string.Join(" ", View.Descendants().OfType<TextView>().Select(t => t.Text))}");
        public void Cancel() { }
    }

    public class FrameLayout : ViewGroup;

    public class LinearLayout : ViewGroup;

    public class TextView : View
    {
        public string Text { get; set; }
        public string Hint { get; set; }
        /// <summary>
        /// Setting Text never raises AfterTextChanged, unlike Android, where setText notifies text
        /// watchers.
        /// </summary>
        public event EventHandler AfterTextChanged;
        public void SetTextColor(Color color) { }
        public void SetTextColor(Content.Res.ColorStateList colors) { }
    }

    public class CheckedTextView : TextView;

    public class EditText : TextView
    {
        public bool RequestFocus() => true;
        public void SetSelection(int index) { }
    }

    public class Button : TextView;

    public class CompoundButton : Button
    {
        private bool _checked;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public class CheckedChangeEventArgs(bool isChecked) : EventArgs
        {
            public bool IsChecked { get; } = isChecked;
        }
    }

    public class CheckBox : CompoundButton;

    public class Switch : CompoundButton;

    public class RadioButton : CompoundButton;

    public class RadioGroup : LinearLayout
    {
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        /// <summary>
        /// Keeps no checked id and fires even for an id already checked, while Android skips that
        /// case.
        /// </summary>
        public void Check(int id) => CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));

        public class CheckedChangeEventArgs(int checkedId) : EventArgs
        {
            public int CheckedId { get; } = checkedId;
        }
    }

    public class ImageView : View
    {
        public void SetColorFilter(Color color) { }
    }

    public class SeekBar : View
    {
        public int Progress { get; set; }
        /// <summary>
        /// Setting Progress never raises ProgressChanged, where Android notifies its listener.
        /// </summary>
        public event EventHandler ProgressChanged;
    }

    public class RatingBar : View
    {
        public float Rating { get; set; }
        public event EventHandler RatingBarChange;
    }
}

namespace Android.Graphics
{
    public readonly struct Color(int argb)
    {
        public static Color White => new(unchecked((int)0xFFFFFFFF));
        public static Color LightPink => new(unchecked((int)0xFFFFB6C1));
        public static Color LightBlue => new(unchecked((int)0xFFADD8E6));
    }

    public class ColorFilter;

    public enum BlendMode { SrcAtop }

    public class BlendModeColorFilter(Color color, BlendMode mode) : ColorFilter;

    public static class PorterDuff
    {
        public enum Mode { SrcAtop }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public void SetColorFilter(ColorFilter colorFilter) { }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
    }
}

namespace Android.Text
{
    public interface ISpanned;

    public enum FromHtmlOptions { ModeLegacy }

    public static class Html
    {
        /// <summary>
        /// Only strips tags, so entities such as &amp;amp; stay as written, where Android decodes
        /// them.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags = FromHtmlOptions.ModeLegacy) => new Spanned(Regex.Replace(source, "<[^>]*>", ""));

        private class Spanned(string text) : ISpanned
        {
            public override string ToString() => text;
        }
    }
}

namespace Android.Webkit
{
    public class WebViewClient;

    public class WebView : View
    {
        public string Url { get; private set; }

        public void LoadUrl(string url)
        {
            Url = url;
            Device.Show($"web page: {url}");
        }

        public void SetWebViewClient(WebViewClient client) { }
    }
}
