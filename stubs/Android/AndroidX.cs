// Stand-in for the AndroidX and Material libraries: activities with menus and a toolbar, fragments, pagers,
// lists, chips, dialogs and snackbars; dialogs and snackbars are written to the screen and can be answered.
using Android;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using _Microsoft.Android.Resource.Designer;

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity
    {
        private readonly List<IMenuProvider> _menuProviders = [];

        public IMenu OptionsMenu { get; private set; } = new Menu();

        public void AddMenuProvider(IMenuProvider provider)
        {
            if (!_menuProviders.Contains(provider))
                _menuProviders.Add(provider);
            InvalidateOptionsMenu();
        }

        public void RemoveMenuProvider(IMenuProvider provider)
        {
            _menuProviders.Remove(provider);
            InvalidateOptionsMenu();
        }

        public override void InvalidateOptionsMenu()
        {
            var menu = new Menu();
            _menuProviders.ToList().ForEach(p => p.OnCreateMenu(menu, new MenuInflater()));
            OptionsMenu = menu;
        }

        public override bool OnOptionsItemSelected(IMenuItem item) => _menuProviders.ToList().Any(p => p.OnMenuItemSelected(item));
    }
}

namespace AndroidX.Core.View
{
    public interface IMenuProvider
    {
        void OnCreateMenu(IMenu menu, MenuInflater menuInflater);
        bool OnMenuItemSelected(IMenuItem menuItem);
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>
        /// Always 0 here, while AndroidX returns the resolved color for the resource id.
        /// </summary>
        public static int GetColor(Context context, int id) => 0;
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar
    {
        /// <summary>
        /// Both do nothing here; on Android they show the up arrow and the title in the action bar.
        /// </summary>
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
    }

    public class AppCompatActivity : AndroidX.Activity.ComponentActivity
    {
        public ActionBar SupportActionBar { get; private set; }
        public AndroidX.Fragment.App.FragmentManager SupportFragmentManager { get; } = new();

        /// <summary>
        /// The toolbar is ignored and a fresh ActionBar is made, unlike AppCompat, which wraps the
        /// given toolbar.
        /// </summary>
        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar = new();
    }

    public class AlertDialog : IDialogInterface
    {
        private readonly Builder _builder;
        private IDialogInterfaceOnShowListener _onShowListener;

        private AlertDialog(Builder builder) => _builder = builder;

        /// <summary>
        /// Each call builds a new Button wired to the handler, where Android returns the dialog's
        /// own button.
        /// </summary>
        public Button GetButton(int whichButton)
        {
            var (text, handler) = whichButton == (int)DialogButtonType.Positive ? _builder.Positive : _builder.Negative;
            if (text == null)
                return null;
            var button = new Button { Text = text };
            button.Click += (s, e) => handler(this, new DialogClickEventArgs(whichButton));
            return button;
        }

        public void ClickItem(int which)
        {
            if (_builder.MultiChoice != null)
            {
                _builder.CheckedItems[which] = !_builder.CheckedItems[which];
                _builder.MultiChoice(this, new DialogMultiChoiceClickEventArgs(which, _builder.CheckedItems[which]));
            }
            else
                _builder.SingleChoice(this, new DialogClickEventArgs(which));
        }

        public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _onShowListener = listener;

        public void Show()
        {
            var items = _builder.Items?.Select((item, i) => $"{item}{(_builder.CheckedItems?[i] ?? i == _builder.CheckedItem ? " (x)" : "")}");
            Device.Show(string.Join(" | ", new[] { $"dialog: {_builder.Title}", _builder.Message, items == null ? null : string.Join(", ", items),
                _builder.Positive.Text, _builder.Negative.Text }.Where(s => !string.IsNullOrEmpty(s))));
            Device.LastDialog = this;
            _onShowListener?.OnShow(this);
        }

        public class Builder(Context context, int themeResId = 0)
        {
            internal string Title, Message;
            internal string[] Items;
            internal bool[] CheckedItems;
            internal int CheckedItem = -1;
            internal (string Text, EventHandler<DialogClickEventArgs> Handler) Positive, Negative;
            internal EventHandler<DialogClickEventArgs> SingleChoice;
            internal EventHandler<DialogMultiChoiceClickEventArgs> MultiChoice;

            public Builder SetTitle(string title) { Title = title; return this; }
            public Builder SetMessage(string message) { Message = message; return this; }
            /// <summary>
            /// Cancelable is ignored here; on Android it decides whether back or an outside touch
            /// dismisses the dialog.
            /// </summary>
            public Builder SetCancelable(bool cancelable) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { Positive = (text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { Negative = (text, handler); return this; }

            public Builder SetMultiChoiceItems(ISpanned[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
            {
                (Items, CheckedItems, MultiChoice) = (items.Select(i => i.ToString()).ToArray(), checkedItems, handler);
                return this;
            }

            public Builder SetSingleChoiceItems(ISpanned[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            {
                (Items, CheckedItem, SingleChoice) = (items.Select(i => i.ToString()).ToArray(), checkedItem, handler);
                return this;
            }

            public AlertDialog Create() => new(this);
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        private string _title;

        public Drawable NavigationIcon { get; } = new();
        public Drawable OverflowIcon { get; } = new();

        public string Title
        {
            get => _title;
            set => Device.Show($"toolbar: {_title = value}");
        }
    }

    public class SearchView : ViewGroup
    {
        public int MaxWidth { get; set; }
        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        /// <summary>
        /// submit is ignored here, while Android also submits the query when it is true.
        /// </summary>
        public void SetQuery(string query, bool submit) => QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(query));

        public class QueryTextChangeEventArgs(string newText) : EventArgs
        {
            public string NewText { get; } = newText;
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup;
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public bool HasFixedSize { get; set; }
        /// <summary>
        /// These three do nothing here, unlike RecyclerView, which caches views, scrolls and runs
        /// the layout animation.
        /// </summary>
        public void SetItemViewCacheSize(int size) { }
        public void ScrollToPosition(int position) { }
        public void ScheduleLayoutAnimation() { }
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentManager
    {
        public List<Fragment> Fragments { get; } = [];
    }

    public class Fragment : Java.Lang.Object
    {
        public Android.App.Activity Activity { get; internal set; }
        public Android.Views.View View { get; internal set; }
        public LayoutInflater LayoutInflater => new();
        public virtual bool UserVisibleHint { get; set; }

        /// <summary>
        /// Throws InvalidOperationException, where AndroidX throws IllegalStateException for a
        /// fragment that is not attached.
        /// </summary>
        public Android.App.Activity RequireActivity() => Activity ?? throw new InvalidOperationException("Fragment not attached");

        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(Android.Views.View view, Bundle savedInstanceState) { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : ViewGroup
    {
        private readonly List<AndroidX.Fragment.App.Fragment> _pages = [];
        private readonly List<IOnPageChangeListener> _listeners = [];

        public int OffscreenPageLimit { get; set; }
        public int CurrentItem { get; private set; }

        internal void AddPage(AndroidX.Fragment.App.Fragment page) => _pages.Add(page);

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        // As a fragment pager adapter does, the page that stops being current loses its user-visible hint.
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            // An item outside the pages throws here, while ViewPager clamps it to the valid range;
            // smoothScroll is ignored.
            if (item == CurrentItem)
                return;
            _pages[CurrentItem].UserVisibleHint = false;
            CurrentItem = item;
            _pages[item].UserVisibleHint = true;
            _listeners.ForEach(l => l.OnPageSelected(item));
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}

namespace AndroidX.Lifecycle
{
    public interface ILifecycleObserver;

    public class Lifecycle
    {
        private readonly List<ILifecycleObserver> _observers = [];

        public void AddObserver(ILifecycleObserver observer) => _observers.Add(observer);

        internal void Start() => _observers.ForEach(o => o.GetType().GetMethods()
            .Where(m => m.IsDefined(typeof(Event.OnStartAttribute), false)).ToList().ForEach(m => m.Invoke(o, null)));

        public static class Event
        {
            public sealed class OnStartAttribute : Attribute;
        }
    }

    public class ProcessLifecycleOwner
    {
        public Lifecycle Lifecycle => ((Application)Application.Context).ProcessLifecycle;

        public static ProcessLifecycleOwner Get() => new();
    }
}

namespace Google.Android.Material.AppBar
{
    public class MaterialToolbar : AndroidX.AppCompat.Widget.Toolbar;
}

namespace Google.Android.Material.Navigation
{
    public class NavigationBarView : ViewGroup
    {
        private IOnItemSelectedListener _listener;

        public IMenu Menu { get; } = new Menu();

        public int SelectedItemId
        {
            set => _listener?.OnNavigationItemSelected(Menu.FindItem(value));
        }

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener) => _listener = listener;

        public interface IOnItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : Navigation.NavigationBarView;
}

namespace Google.Android.Material.Chip
{
    public class Chip : CheckBox;

    public class ChipGroup : ViewGroup;
}

namespace Google.Android.Material.Dialog
{
    public class MaterialAlertDialogBuilder(Context context, int overrideThemeResId) : AndroidX.AppCompat.App.AlertDialog.Builder(context, overrideThemeResId);
}

namespace Google.Android.Material.Snackbar
{
    public class Snackbar
    {
        private string _text, _actionText;
        private Action<View> _action;

        public View View { get; } = new FrameLayout();

        /// <summary>
        /// duration is ignored here; Material uses it to decide how long the snackbar stays.
        /// </summary>
        public static Snackbar Make(View view, string text, int duration)
        {
            var snackbar = new Snackbar { _text = text };
            snackbar.View.FindViewById<TextView>(ResourceConstant.Id.snackbar_text).Text = text;
            return snackbar;
        }

        public Snackbar SetAction(string text, Action<View> action)
        {
            (_actionText, _action) = (text, action);
            return this;
        }

        public void PressAction() => _action?.Invoke(View);

        public void Show()
        {
            Device.Show($"snackbar: {_text}{(_action == null ? "" : $" | {_actionText}")}");
            Device.LastSnackbar = this;
        }

        /// <summary>
        /// Does nothing here, while Material hides the snackbar.
        /// </summary>
        public void Dismiss() { }
    }
}
