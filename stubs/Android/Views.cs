// Stand-in for Android.Views, Android.Widget, Android.Graphics, Android.Text and Android.Webkit:
// views keep what the code sets and reads; layouts and menus are inflated from the app's XML.
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using StandIn;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action) => Action = action;

        public MotionEventActions Action { get; }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;

        public Context Context { get; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public string ContentDescription { get; set; }
        public ViewGroup Parent { get; internal set; }
        public Drawable Background { get; private set; } = new();

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;

        public virtual void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

        public void PerformTouch(MotionEventActions action) => Touch?.Invoke(this, new TouchEventArgs(new MotionEvent(action)));

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public virtual View FindViewById(int id) => Id == id ? this : null;

        public virtual IEnumerable<View> Descendants() { yield return this; }

        public void SetBackgroundColor(Color color) => Background = new Drawable { Color = color };

        public void SetBackgroundResource(int resId) => Background = new Drawable { ResourceId = resId };

        public ViewPropertyAnimator Animate() => new();

        public void StartAnimation(Animations.Animation animation) { }

        public void ClearAnimation() { }

        public bool RequestFocus() => true;

        public void ScheduleLayoutAnimation() { }

        public class LongClickEventArgs : EventArgs
        {
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(MotionEvent e) => Event = e;

            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View
    {
        private readonly List<View> _children = new();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => _children[index];

        public void AddView(View child)
        {
            child.Parent = this;
            _children.Add(child);
        }

        public override View FindViewById(int id)
            => base.FindViewById(id) ?? _children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

        public override IEnumerable<View> Descendants() => base.Descendants().Concat(_children.SelectMany(c => c.Descendants()));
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
        private readonly Context _context;

        public LayoutInflater(Context context) => _context = context;

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(Resources.Xml(resource));
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        private View Create(XElement element)
        {
            var view = (View)Activator.CreateInstance(Resources.ViewType(element.Name.LocalName), _context);
            string Attribute(XNamespace ns, string name) => (string)element.Attribute(ns + name);
            view.Id = Resources.Reference(Attribute(Resources.AndroidNs, "id"));
            if (Attribute(Resources.AndroidNs, "visibility") is { } visibility)
                view.Visibility = Enum.Parse<ViewStates>(visibility, true);
            if (view is Android.Widget.TextView textView && Attribute(Resources.AndroidNs, "text") is { } text)
                textView.Text = Resources.Reference(text) is var id and not 0 ? _context.GetString(id) : text;
            if (view is Google.Android.Material.Navigation.NavigationBarView navigation)
                new MenuInflater(_context).Inflate(Resources.Reference(Attribute(Resources.AppNs, "menu")), navigation.Menu);
            if (view is Google.Android.Material.Chip.ChipGroup chipGroup)
                chipGroup.SingleSelection = Attribute(Resources.AppNs, "singleSelection") == "true";
            if (view is ViewGroup group)
                foreach (var child in element.Elements())
                    group.AddView(Create(child));
            return view;
        }
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        string Title { get; }
        Drawable Icon { get; }
        View ActionView { get; }
        IMenuItem SetChecked(bool isChecked);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
    }

    public class Menu : IMenu
    {
        public List<MenuItem> Items { get; } = new();

        public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem GetItem(int index) => Items[index];

        public int Size() => Items.Count;
    }

    public class MenuItem : IMenuItem
    {
        public int ItemId { get; init; }
        public string Title { get; init; }
        public Drawable Icon { get; init; }
        public View ActionView { get; init; }

        public IMenuItem SetChecked(bool isChecked) => this;
    }

    public class MenuInflater
    {
        private readonly Context _context;

        public MenuInflater(Context context) => _context = context;

        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (var item in Resources.Xml(menuRes).Elements("item"))
            {
                var actionViewClass = (string)item.Attribute(Resources.AppNs + "actionViewClass");
                ((Menu)menu).Items.Add(new MenuItem
                {
                    ItemId = Resources.Reference((string)item.Attribute(Resources.AndroidNs + "id")),
                    Title = (string)item.Attribute(Resources.AndroidNs + "title"),
                    Icon = item.Attribute(Resources.AndroidNs + "icon") == null ? null : new Drawable(),
                    ActionView = actionViewClass == null ? null : (View)Activator.CreateInstance(Resources.ViewType(actionViewClass), _context)
                });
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
    public enum ShowFlags
    {
        Implicit = 1
    }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool ShowSoftInput(Android.Views.View view, ShowFlags flags) => true;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context) { }

        public string Text { get; set; }
        public string Hint { get; set; }
        public Color TextColor { get; private set; }

        public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;

        public void SetTextColor(Color color) => TextColor = color;

        public void SetTextColor(Android.Content.Res.ColorStateList colors) => TextColor = colors.DefaultColor;
    }

    public class CheckedTextView : TextView
    {
        public CheckedTextView(Context context) : base(context) { }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }

    public class CompoundButton : Button
    {
        private bool _checked;

        public CompoundButton(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                if (value && Parent is Google.Android.Material.Chip.ChipGroup { SingleSelection: true } group)
                    group.UncheckOthers(this);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public override void PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) => IsChecked = isChecked;

            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
    }

    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }

        public Color? ColorFilter { get; private set; }

        public void SetColorFilter(Color color) => ColorFilter = color;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public void Check(int id) => CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) => CheckedId = checkedId;

            public int CheckedId { get; }
        }
    }

    public class SeekBar : View
    {
        public SeekBar(Context context) : base(context) { }

        public int Progress { get; set; }

        public event EventHandler ProgressChanged;
    }

    public class RatingBar : View
    {
        public RatingBar(Context context) : base(context) { }

        public float Rating { get; set; }

        public event EventHandler RatingBarChange;
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>Show prints the toast's text.</summary>
    public class Toast : Java.Lang.Object
    {
        private string _text;

        public Toast(Context context) { }

        public ToastLength Duration { get; set; }
        public View View { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new(context) { _text = text, Duration = duration };

        public void Show() => Device.Print("toast: " + (_text ?? View?.Descendants().OfType<TextView>().FirstOrDefault()?.Text));

        public void Cancel() { }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) => Argb = argb;

        public int Argb { get; }

        public static bool operator ==(Color left, Color right) => left.Argb == right.Argb;
        public static bool operator !=(Color left, Color right) => left.Argb != right.Argb;
        public override bool Equals(object obj) => obj is Color other && other == this;
        public override int GetHashCode() => Argb;

        public static Color White => new(unchecked((int)0xFFFFFFFF));
        public static Color Red => new(unchecked((int)0xFFFF0000));
        public static Color LightPink => new(unchecked((int)0xFFFFB6C1));
        public static Color LightBlue => new(unchecked((int)0xFFADD8E6));

        public override string ToString() => $"#{Argb:X8}";
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public enum BlendMode
    {
        SrcAtop
    }

    public class BlendModeColorFilter : ColorFilter
    {
        public BlendModeColorFilter(Color color, BlendMode mode) => Color = color;

        public Color Color { get; }
    }

    public class PorterDuff
    {
        public sealed class Mode
        {
            public static readonly Mode SrcAtop = new();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Color? Color { get; set; }
        public int ResourceId { get; set; }

        public void SetColorFilter(ColorFilter filter) => Color = (filter as BlendModeColorFilter)?.Color;

        public void SetColorFilter(Color color, PorterDuff.Mode mode) => Color = color;
    }
}

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
    }

    public static class Html
    {
        public static ISpanned FromHtml(string source, FromHtmlOptions flags = FromHtmlOptions.ModeLegacy) => new Spanned(Regex.Replace(source, "<[^>]*>", ""));

        private sealed record Spanned(string Text) : ISpanned
        {
            public override string ToString() => Text;
        }
    }
}

namespace Android.Webkit
{
    public class WebViewClient : Java.Lang.Object
    {
    }

    public class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }

        public void LoadUrl(string url) => Device.Print("web: " + url);

        public void SetWebViewClient(WebViewClient client) { }
    }
}
