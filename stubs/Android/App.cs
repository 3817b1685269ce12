// Stand-in for Xamarin.Android: Android.App (Application, Activity, attributes, dialogs).
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context;
        public Application(IntPtr handle, JniHandleOwnership transfer) { }
        public virtual void OnCreate() { }
    }

    public class Activity : Context
    {
        View content;
        public Window Window { get; } = new Window();
        public Intent Intent { get; set; }
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        internal View Content => content;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public void SetContentView(int layoutResId) { content = LayoutInflater.Inflate(layoutResId, null); }
        public View FindViewById(int id) => content?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public override void StartActivity(Intent intent) => base.StartActivity(intent);
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        /// <summary>
        /// Runs the action at once on the calling thread, whereas Android posts it to the UI thread
        /// when called from another thread.
        /// </summary>
        public void RunOnUiThread(Action action) => action();

        public void Finish()
        {
            // Removes the activity at once and calls no lifecycle methods, whereas Android
            // finishes it later through OnPause, OnStop and OnDestroy.
            if (!Device.Activities.Remove(this)) return;
            Device.Report("activity finished: " + GetType().Name);
            if (Device.Activities.Count == 0) Device.Report("app closed");
        }

        // Creates the activity, puts it in front and runs OnCreate, as Android does.
        internal static Activity Launch(Type type, Intent intent)
        {
            var a = (Activity)Activator.CreateInstance(type);
            a.Intent = intent;
            Device.Activities.Add(a);
            Device.Report("activity: " + type.Name);
            // Only OnCreate runs, with a null bundle; Android would go on to OnStart and OnResume.
            a.OnCreate(null);
            return a;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher;
        public ScreenOrientation ScreenOrientation;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
        public bool Debuggable;
    }

    public class Dialog : Java.Lang.Object
    {
        internal string Title, Message;
        internal View Content;
        internal bool Cancelable = true;
        // Positive, negative, neutral (Android's BUTTON_* = -1, -2, -3).
        internal string[] Buttons = new string[3];
        internal EventHandler<DialogClickEventArgs>[] Handlers = new EventHandler<DialogClickEventArgs>[3];

        public void Show()
        {
            if (Device.Dialogs.Contains(this)) return;
            Device.Dialogs.Add(this);
            Device.Report("dialog: " + Title + " | " + Message + " | " + string.Join(" ", Buttons.Where(b => b != null).Select(b => "[" + b + "]")));
        }

        public void Dismiss() => Device.Dialogs.Remove(this);

        // Presses the button with that text: runs its handler, then dismisses.
        internal bool Press(string text)
        {
            int i = Array.IndexOf(Buttons, text);
            if (i < 0) i = Array.FindIndex(Buttons, b => string.Equals(b, text, StringComparison.OrdinalIgnoreCase));
            if (i < 0) return false;
            try { Handlers[i]?.Invoke(this, new DialogClickEventArgs(-1 - i)); }
            finally { Dismiss(); }
            return true;
        }
    }

    public class AlertDialog : Dialog
    {
        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog d = new AlertDialog();
            public Builder(Context context) { }
            public Builder(Context context, int themeResId) { }
            public Builder SetTitle(string title) { d.Title = title; return this; }
            public Builder SetMessage(string message) { d.Message = message; return this; }
            public Builder SetView(View view) { d.Content = view; return this; }
            public Builder SetCancelable(bool cancelable) { d.Cancelable = cancelable; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Set(0, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Set(1, text, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Set(2, text, handler);
            Builder Set(int i, string text, EventHandler<DialogClickEventArgs> handler) { d.Buttons[i] = text; d.Handlers[i] = handler; return this; }

            public AlertDialog Create()
            {
                var c = (AlertDialog)d.MemberwiseClone();
                c.Buttons = (string[])d.Buttons.Clone();
                c.Handlers = (EventHandler<DialogClickEventArgs>[])d.Handlers.Clone();
                return c;
            }

            public AlertDialog Show() { var c = Create(); c.Show(); return c; }
        }
    }
}
