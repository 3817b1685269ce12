// Stand-in for Xamarin.Android: Android.Views (views, layout inflation, animations) and Android.Widget.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Text;
using Android.Views.Animations;
using Android.Widget;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        EventHandler click;
        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1;
        /// <summary>
        /// Defaults to true for every view here. In Android a plain View starts out unclickable,
        /// and widgets such as Button turn it on.
        /// </summary>
        public bool Clickable { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public ViewGroup Parent { get; internal set; }

        // As in Android, setting a click listener makes the view clickable.
        public event EventHandler Click { add { click += value; Clickable = true; } remove { click -= value; } }

        public virtual bool PerformClick()
        {
            if (click == null) return false;
            click(this, EventArgs.Empty);
            return true;
        }

        public virtual View FindViewById(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        // Animations finish at once: start, then end.
        public void StartAnimation(Animations.Animation animation) => animation?.Run();
        public void ClearAnimation() { }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public void AddView(View child)
        {
            if (child.Parent != null) throw new Java.Lang.RuntimeException("The specified child already has a parent.");
            child.Parent = this;
            children.Add(child);
        }

        public void RemoveAllViews()
        {
            foreach (var c in children) c.Parent = null;
            children.Clear();
        }

        public override View FindViewById(int id) => Id == id ? this : children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);
    }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    [Flags] public enum WindowManagerFlags { Fullscreen = 1024 }

    public class Window
    {
        /// <summary>
        /// Ignored here. Android's Window applies the flags, so Fullscreen hides the status bar.
        /// </summary>
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
    }

    // Inflates Resources/layout/NAME.xml found beside the build output.
    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        readonly Context context;
        public LayoutInflater(Context context) { this.context = context; }

        public View Inflate(int layoutResId, ViewGroup root)
        {
            var name = Res.Name("Layout", layoutResId) ?? throw new Java.Lang.RuntimeException("No layout #" + layoutResId);
            var view = Build(XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml")).Root, name);
            if (root == null) return view;
            root.AddView(view);
            return root;
        }

        View Build(XElement e, string layout)
        {
            var tag = e.Name.LocalName;
            var type = Res.ViewType(tag) ?? throw new Java.Lang.RuntimeException("layout/" + layout + ": Error inflating class " + tag);
            var v = (View)Activator.CreateInstance(type, context);
            // Only id, text, hint, visibility and alpha are read here. Android passes all
            // attributes, sizes and margins included, to a (Context, IAttributeSet) constructor.
            string A(string n) => (string)e.Attribute(android + n);
            if (A("id") is string id)
            {
                var n = id.Substring(id.IndexOf('/') + 1);
                v.Id = Res.Id(n) ?? throw new Java.Lang.RuntimeException("layout/" + layout + ": no Resource.Id." + n);
            }
            if (v is TextView t)
            {
                // The text is kept literally, so an @string reference stays as typed. Android
                // resolves it to the string resource.
                if (A("text") is string s) t.Text = s.Replace("\\n", "\n").Replace("\\'", "'");
                t.Hint = A("hint");
            }
            if (A("visibility") is string vis) v.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (A("alpha") is string al) v.Alpha = float.Parse(al, CultureInfo.InvariantCulture);
            foreach (var c in e.Elements())
            {
                if (v is ViewGroup g) g.AddView(Build(c, layout));
                else throw new Java.Lang.RuntimeException("layout/" + layout + ": " + tag + " cannot hold children");
            }
            return v;
        }
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }
        public long StartOffset { get; set; }
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        internal void Run()
        {
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public class AnimationStartEventArgs : EventArgs
        {
            public AnimationStartEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }
    }

    /// <summary>
    /// These constructors drop their arguments, so an animation never moves, fades, turns or scales
    /// a view. Android applies the change over Duration, after StartOffset.
    /// </summary>
    public class TranslateAnimation : Animation { public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { } }
    public class AlphaAnimation : Animation { public AlphaAnimation(float fromAlpha, float toAlpha) { } }
    public class RotateAnimation : Animation { public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { } }
    public class ScaleAnimation : Animation { public ScaleAnimation(float fromX, float toX, float fromY, float toY) { } }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        string text = "";
        IInputFilter[] filters = new IInputFilter[0];
        public TextView(Context context) : base(context) { }
        public Typeface Typeface { get; set; }
        public string Hint { get; set; }
        public string Text { get => text; set => text = filters.Aggregate(value ?? "", (s, f) => f.Filter(s)); }
        public void SetFilters(IInputFilter[] filters) { this.filters = filters ?? new IInputFilter[0]; }
    }

    public class Button : TextView { public Button(Context context) : base(context) { } }
    public class EditText : TextView { public EditText(Context context) : base(context) { } }

    public class ToggleButton : Button
    {
        public ToggleButton(Context context) : base(context) { }
        public bool Checked { get; set; }
        public override bool PerformClick() { Checked = !Checked; return base.PerformClick(); }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public Android.Net.Uri ImageUri { get; private set; }
        internal string Image;
        public void SetImageURI(Android.Net.Uri uri) { ImageUri = uri; Image = uri?.ToString(); }
        public void SetImageResource(int resId) { ImageUri = null; Image = "@drawable/" + (Res.Name("Drawable", resId) ?? resId.ToString()); }
    }

    public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }
    public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
    public class AbsoluteLayout : ViewGroup { public AbsoluteLayout(Context context) : base(context) { } }
    public class ScrollView : ViewGroup { public ScrollView(Context context) : base(context) { } }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Device.Report("toast: " + text);
    }
}
