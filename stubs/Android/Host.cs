// Stand-in for the Android device itself: device state, the app launcher and its typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public static class Device
    {
        static readonly object gate = new object();
        internal static bool Interactive, Busy;
        public static string DataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("ANDROID_DATA_DIR") ?? "android-data");
        public static bool NetworkOn = true;
        public static string PickedPhoto;
        public static List<string> Log = new List<string>();
        public static List<Activity> Activities = new List<Activity>();
        public static List<Dialog> Dialogs = new List<Dialog>();
        public static Activity TopActivity => Activities.LastOrDefault();

        public static void Report(string line)
        {
            lock (gate)
            {
                Log.Add(line);
                if (Interactive && !Busy) Console.WriteLine(line);
            }
        }

        // Runs an action, returning the lines reported meanwhile; app exceptions become `error: ...`.
        internal static string Run(Action action)
        {
            int start;
            lock (gate) { start = Log.Count; Busy = true; }
            try { OnUi(() => { action(); return 0; }); }
            catch (Exception e) { Error(e); }
            lock (gate) { Busy = false; return string.Join("\n", Log.Skip(start)); }
        }

        // Async app code continues in a UiContext while this runs.
        internal static T OnUi<T>(Func<T> f)
        {
            var old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            try { return f(); }
            finally { SynchronizationContext.SetSynchronizationContext(old); }
        }

        internal static void Error(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            Report("error: " + e.GetType().Name + ": " + e.Message);
        }
    }

    // Where async app code continues: at once, with its exceptions reported instead of crashing.
    class UiContext : SynchronizationContext
    {
        /// <summary>
        /// Android's UI context queues the callback on the main looper to run later. Here it runs
        /// inside Post, on the calling thread.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state)
        {
            try { d(state); } catch (Exception e) { Device.Error(e); }
        }
        public override SynchronizationContext CreateCopy() => this;
    }

    // The app's generated Resource class, read by reflection.
    static class Res
    {
        static Dictionary<string, Dictionary<int, string>> names;
        static Dictionary<string, int> ids;

        static void Load()
        {
            if (names != null) return;
            var n = new Dictionary<string, Dictionary<int, string>>();
            var r = typeof(Res).Assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);
            foreach (var k in r?.GetNestedTypes() ?? new Type[0])
                n[k.Name] = k.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int))
                    .GroupBy(f => (int)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);
            ids = n.TryGetValue("Id", out var d) ? d.ToDictionary(p => p.Value, p => p.Key) : new Dictionary<string, int>();
            names = n;
        }

        public static string Name(string kind, int id) { Load(); return names.TryGetValue(kind, out var d) && d.TryGetValue(id, out var s) ? s : null; }
        public static int? Id(string name) { Load(); return ids.TryGetValue(name, out var i) ? i : (int?)null; }

        // Layout tag -> Android.Widget / Android.Views class, else the view class named as the last dotted segment (e.g. Android.Gms.Ads.AdView).
        public static Type ViewType(string tag)
        {
            var asm = typeof(Res).Assembly;
            var last = tag.Substring(tag.LastIndexOf('.') + 1);
            return asm.GetType("Android.Widget." + last) ?? asm.GetType("Android.Views." + last)
                ?? asm.GetTypes().FirstOrDefault(t => t.Name == last && typeof(View).IsAssignableFrom(t));
        }
    }

    public class Launcher
    {
        public Launcher(string dataFolder = null)
        {
            Device.DataFolder = Path.GetFullPath(dataFolder ?? Environment.GetEnvironmentVariable("ANDROID_DATA_DIR") ?? "android-data");
            Directory.CreateDirectory(Device.DataFolder);
            Device.Log = new List<string>();
            Device.Activities = new List<Activity>();
            Device.Dialogs = new List<Dialog>();
            Device.NetworkOn = true;
            Device.PickedPhoto = null;
            Device.Interactive = Device.Busy = false;
            Application.Context = null;
        }

        // Android's start: the [Application] class, then the main launcher activity.
        public Activity Start() => Device.OnUi(Launch);

        Activity Launch()
        {
            var types = typeof(Launcher).Assembly.GetTypes();
            var app = types.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            if (app != null)
            {
                // Xamarin.Android subclasses of Application need this handle-and-ownership
                // constructor. Android passes it a live Java reference, while the stub passes a
                // zero handle.
                var a = (Application)Activator.CreateInstance(app, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
                Application.Context = a;
                a.OnCreate();
            }
            var main = types.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Activity.Launch(main, new Intent(Application.Context, main));
        }

        public string Do(string command) => Device.Run(() => Command(command.Trim()));

        void Command(string command)
        {
            var sp = command.IndexOf(' ');
            var verb = sp < 0 ? command : command.Substring(0, sp);
            var arg = sp < 0 ? "" : command.Substring(sp + 1).Trim();
            switch (verb)
            {
                case "tap":
                    var v = Find(arg, "tap");
                    if (v == null) return;
                    if (!v.Clickable || !v.Enabled) Device.Report("tap: " + arg + " is not clickable");
                    else v.PerformClick();
                    break;
                case "type":
                    sp = arg.IndexOf(' ');
                    var id = sp < 0 ? arg : arg.Substring(0, sp);
                    var t = Find(id, "type");
                    if (t is TextView tv) tv.Text = sp < 0 ? "" : arg.Substring(sp + 1);
                    else if (t != null) Device.Report("error: " + id + " is not a text field");
                    break;
                case "button":
                    var d = Device.Dialogs.LastOrDefault();
                    if (d == null) Device.Report("error: no dialog");
                    else if (!d.Press(arg)) Device.Report("error: no button " + arg);
                    break;
                case "back":
                    if (Device.TopActivity == null) Device.Report("error: no activity");
                    else Device.TopActivity.OnBackPressed();
                    break;
                case "screen": Screen(); break;
                case "net": Device.NetworkOn = arg != "off"; break;
                case "pick": Device.PickedPhoto = arg == "" ? null : arg; break;
                case "quit": case "": break;
                default: Device.Report("error: unknown command " + verb); break;
            }
        }

        // Content roots searched by tap/type: the top dialog's view, then the top activity's.
        static IEnumerable<View> Roots() => new[] { Device.Dialogs.LastOrDefault()?.Content, Device.TopActivity?.Content }.Where(r => r != null);

        static IEnumerable<View> All(View v) => new[] { v }.Concat(v is ViewGroup g ? Enumerable.Range(0, g.ChildCount).SelectMany(i => All(g.GetChildAt(i))) : new View[0]);

        static bool Shown(View v)
        {
            for (; v != null; v = v.Parent) if (v.Visibility != ViewStates.Visible) return false;
            return true;
        }

        // By Resource.Id name (or a kind name such as EditText); the first shown match wins.
        static View Find(string name, string verb)
        {
            var id = Res.Id(name);
            var all = Roots().SelectMany(All).Where(v => id != null ? v.Id == id : v.GetType().Name == name).ToList();
            if (all.Count == 0)
            {
                Device.Report(id == null ? "error: unknown id " + name : "error: " + name + " is not in the open dialog or activity");
                return null;
            }
            var shown = all.FirstOrDefault(Shown);
            if (shown == null) Device.Report(verb + ": " + name + " is not on screen");
            return shown;
        }

        static void Screen()
        {
            var d = Device.Dialogs.LastOrDefault();
            if (d != null)
            {
                Device.Report("[dialog] " + d.Title + " | " + d.Message + " | " + string.Join(" ", d.Buttons.Where(b => b != null).Select(b => "[" + b + "]")));
                if (d.Content != null) Print(d.Content, 1);
            }
            var a = Device.TopActivity;
            if (a == null) return;
            Device.Report("[activity] " + a.GetType().Name);
            if (a.Content != null) Print(a.Content, 1);
        }

        static void Print(View v, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var kind = v.GetType().Name;
            var id = Res.Name("Id", v.Id);
            var s = new string(' ', 2 * depth) + (id != null ? id + " " + kind : kind);
            if (v is TextView t) s += " \"" + t.Text.Replace("\r", "").Replace("\n", "\\n") + "\"";
            if (v.Alpha < 1) s += " alpha=" + v.Alpha.ToString("0.##", CultureInfo.InvariantCulture);
            if (v is ToggleButton tb && tb.Checked) s += " checked";
            if (v is ImageView iv && iv.Image != null) s += " image=" + iv.Image;
            Device.Report(s);
            if (v is ViewGroup g) for (int i = 0; i < g.ChildCount; i++) Print(g.GetChildAt(i), depth + 1);
        }

        public static void Main(string[] args)
        {
            var l = new Launcher();
            var first = Device.Run(() => l.Start());
            if (first != "") Console.WriteLine(first);
            Device.Interactive = true;
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                var r = l.Do(line);
                if (r != "") Console.WriteLine(r);
            }
        }
    }
}
