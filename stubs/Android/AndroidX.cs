// Stand-in for AndroidX (activity, fragment, app compat, view pager, recycler view, lifecycle)
// and Google Material (toolbar, bottom navigation, chips, dialogs, snackbar).
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using StandIn;

namespace AndroidX.Activity
{
    public class ComponentActivity : Android.App.Activity
    {
        public List<IMenuProvider> MenuProviders { get; } = new();

        public void AddMenuProvider(IMenuProvider provider) => MenuProviders.Add(provider);

        public void RemoveMenuProvider(IMenuProvider provider) => MenuProviders.Remove(provider);
    }
}

namespace AndroidX.Activity.Result { internal static class NamespaceMarker { } }

namespace AndroidX.Activity.Result.Contract { internal static class NamespaceMarker { } }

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
        public static int GetColor(Context context, int id)
            => (int)Convert.ToUInt32(StandIn.Resources.Value(id).TrimStart('#').PadLeft(8, 'F'), 16);
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        internal List<Fragment> Fragments { get; } = new();

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Fragments.ForEach(f => f.Destroy());
        }
    }

    public class Fragment : Java.Lang.Object
    {
        public FragmentActivity Activity { get; private set; }
        public View View { get; private set; }
        public LayoutInflater LayoutInflater => Activity.LayoutInflater;
        public virtual bool UserVisibleHint { get; set; }

        public FragmentActivity RequireActivity() => Activity ?? throw new InvalidOperationException("Fragment not attached");

        public virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Android.OS.Bundle savedInstanceState) { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }

        internal virtual void Create(FragmentActivity activity, ViewGroup container)
        {
            Activity = activity;
            activity.Fragments.Add(this);
            OnCreate(null);
            View = OnCreateView(activity.LayoutInflater, container, null);
            container.AddView(View);
            OnViewCreated(View, null);
        }

        internal virtual void Destroy()
        {
            OnDestroyView();
            OnDestroy();
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class ActionBar
    {
        public bool DisplayHomeAsUp { get; private set; }

        public void SetDisplayHomeAsUpEnabled(bool enabled) => DisplayHomeAsUp = enabled;

        public void SetDisplayShowTitleEnabled(bool enabled) { }
    }

    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; private set; }

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => SupportActionBar ??= new ActionBar();
    }

    /// <summary>Show prints the dialog; the host answers it with its buttons or items.</summary>
    public class AlertDialog : Java.Lang.Object, IDialogInterface
    {
        private IDialogInterfaceOnShowListener _onShow;

        internal string Title, Message;
        internal (string Text, EventHandler<DialogClickEventArgs> Handler) Positive, Negative;
        internal Java.Lang.ICharSequence[] Items;
        internal bool[] CheckedItems;
        internal int CheckedItem = -1;
        internal EventHandler<DialogClickEventArgs> ItemHandler;
        internal EventHandler<DialogMultiChoiceClickEventArgs> MultiChoiceHandler;
        internal bool Cancelable = true;

        public Button GetButton(int whichButton)
        {
            var text = whichButton == (int)DialogButtonType.Positive ? Positive.Text : Negative.Text;
            return text == null ? null : new Button(Device.App) { Text = text };
        }

        public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _onShow = listener;

        public void Show()
        {
            Device.Dialog = this;
            var items = Items?.Select((item, i) => $" {i}{(i == CheckedItem || CheckedItems?[i] == true ? "*" : "")}:{item}");
            Device.Print($"dialog: {Title} | {Message?.Trim()}{(items == null ? "" : " |" + string.Concat(items))} | {Positive.Text}{(Negative.Text == null ? "" : ", " + Negative.Text)}");
            _onShow?.OnShow(this);
        }

        /// <summary>The host's answer: ok, cancel, or the number of an item.</summary>
        public void Answer(string answer)
        {
            if (int.TryParse(answer, out var which))
            {
                if (MultiChoiceHandler != null)
                    MultiChoiceHandler(this, new DialogMultiChoiceClickEventArgs(which, CheckedItems[which] = !CheckedItems[which]));
                else
                    ItemHandler?.Invoke(this, new DialogClickEventArgs(CheckedItem = which));
                Show();
                return;
            }
            var button = answer == "ok" ? Positive : Negative;
            if (button.Text == null && !Cancelable)
                return;
            Device.Dialog = null;
            button.Handler?.Invoke(this, new DialogClickEventArgs(answer == "ok" ? -1 : -2));
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup
    {
        private string _title;

        public Toolbar(Context context) : base(context) { }

        public Android.Graphics.Drawables.Drawable NavigationIcon { get; } = new();
        public Android.Graphics.Drawables.Drawable OverflowIcon { get; } = new();

        public string Title
        {
            get => _title;
            set
            {
                if (_title != value)
                    Device.Print("title: " + value);
                _title = value;
            }
        }
    }

    public class SearchView : ViewGroup
    {
        public SearchView(Context context) : base(context) { }

        public int MaxWidth { get; set; }

        public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;

        public void SetQuery(string query, bool submit) => QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(query));

        public class QueryTextChangeEventArgs : EventArgs
        {
            public QueryTextChangeEventArgs(string newText) => NewText = newText;

            public string NewText { get; }
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context context) : base(context) { }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }

        public bool HasFixedSize { get; set; }

        public void SetItemViewCacheSize(int size) { }

        public void ScrollToPosition(int position) { }
    }

    public class LinearLayoutManager : Java.Lang.Object
    {
    }
}

namespace AndroidX.ViewPager.Widget
{
    /// <summary>Holds the fragments the presenter adds, in order; the current page's fragment is the
    /// one with the user-visible hint.</summary>
    public class ViewPager : ViewGroup
    {
        private readonly List<IOnPageChangeListener> _listeners = new();

        public ViewPager(Context context) : base(context) { }

        public List<Fragment.App.Fragment> Pages { get; } = new();
        public int OffscreenPageLimit { get; set; }
        public int CurrentItem { get; private set; }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        public void AddPage(Fragment.App.Fragment fragment, FragmentActivity activity)
        {
            var primary = Pages.Count == CurrentItem;
            Pages.Add(fragment);
            if (!primary)
                fragment.UserVisibleHint = false;
            fragment.Create(activity, this);
            if (primary)
                fragment.UserVisibleHint = true;
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (item == CurrentItem)
                return;
            Pages[CurrentItem].UserVisibleHint = false;
            CurrentItem = item;
            Pages[item].UserVisibleHint = true;
            Device.Print($"page: {item} {Pages[item].GetType().Name}");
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
    public interface ILifecycleObserver
    {
    }

    public class Lifecycle
    {
        public void AddObserver(ILifecycleObserver observer) => Device.LifecycleObservers.Add(observer);

        public class Event
        {
            /// <summary>Marks an observer's method that runs when the app comes to the foreground.</summary>
            [AttributeUsage(AttributeTargets.Method)]
            public sealed class OnStartAttribute : Attribute
            {
            }
        }
    }

    public class ProcessLifecycleOwner
    {
        public Lifecycle Lifecycle { get; } = new();

        public static ProcessLifecycleOwner Get() => new();
    }
}

namespace Google.Android.Material.AppBar
{
    public class MaterialToolbar : AndroidX.AppCompat.Widget.Toolbar
    {
        public MaterialToolbar(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.Navigation
{
    public class NavigationBarView : FrameLayout
    {
        public NavigationBarView(Context context) : base(context) { }

        public IMenu Menu { get; } = new Menu();
        public IOnItemSelectedListener ItemSelectedListener { get; private set; }

        public void SetOnItemSelectedListener(IOnItemSelectedListener listener) => ItemSelectedListener = listener;

        public interface IOnItemSelectedListener
        {
            bool OnNavigationItemSelected(IMenuItem item);
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class BottomNavigationView : Google.Android.Material.Navigation.NavigationBarView
    {
        public BottomNavigationView(Context context) : base(context) { }
    }
}

namespace Google.Android.Material.Chip
{
    public class Chip : CheckBox
    {
        public Chip(Context context) : base(context) { }
    }

    public class ChipGroup : ViewGroup
    {
        public ChipGroup(Context context) : base(context) { }

        public bool SingleSelection { get; set; }

        internal void UncheckOthers(CompoundButton checkedChip)
        {
            for (var i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is Chip chip && chip != checkedChip)
                    chip.Checked = false;
        }
    }
}

namespace Google.Android.Material.Switch { internal static class NamespaceMarker { } }

namespace Google.Android.Material.Dialog
{
    using AndroidX.AppCompat.App;

    public class MaterialAlertDialogBuilder
    {
        private readonly AlertDialog _dialog = new();

        public MaterialAlertDialogBuilder(Context context, int overrideThemeResId) { }

        public MaterialAlertDialogBuilder SetTitle(string title) => Set(() => _dialog.Title = title);

        public MaterialAlertDialogBuilder SetMessage(string message) => Set(() => _dialog.Message = message);

        public MaterialAlertDialogBuilder SetCancelable(bool cancelable) => Set(() => _dialog.Cancelable = cancelable);

        public MaterialAlertDialogBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            => Set(() => _dialog.Positive = (text, handler));

        public MaterialAlertDialogBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            => Set(() => _dialog.Negative = (text, handler));

        public MaterialAlertDialogBuilder SetSingleChoiceItems(Java.Lang.ICharSequence[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
            => Set(() => (_dialog.Items, _dialog.CheckedItem, _dialog.ItemHandler) = (items, checkedItem, handler));

        public MaterialAlertDialogBuilder SetMultiChoiceItems(Java.Lang.ICharSequence[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler)
            => Set(() => (_dialog.Items, _dialog.CheckedItems, _dialog.MultiChoiceHandler) = (items, checkedItems, handler));

        public AlertDialog Create() => _dialog;

        private MaterialAlertDialogBuilder Set(Action set)
        {
            set();
            return this;
        }
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>Show prints the message and its action; the host's snackbar command runs the action.</summary>
    public class Snackbar : Java.Lang.Object
    {
        private string _message, _actionText;
        private Action<View> _action;

        public ViewGroup View { get; private set; }

        public static Snackbar Make(View view, string text, int duration)
        {
            var layout = new ViewGroup(view.Context);
            layout.AddView(new TextView(view.Context) { Id = StandIn.Resources.GetId("id", "snackbar_text"), Text = text });
            return new Snackbar { View = layout, _message = text };
        }

        public Snackbar SetAction(string text, Action<View> action)
        {
            (_actionText, _action) = (text, action);
            return this;
        }

        public void Show()
        {
            Device.Snackbar = this;
            Device.Print($"snackbar: {_message}{(_action == null ? "" : $" [{_actionText}]")}");
        }

        public void Dismiss()
        {
            if (Device.Snackbar == this)
                Device.Snackbar = null;
        }

        public void RunAction()
        {
            Dismiss();
            _action?.Invoke(View);
        }
    }
}
