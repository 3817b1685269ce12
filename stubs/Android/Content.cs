// Stand-in for Xamarin.Android: Android.Content (Context, Intent, shared preferences), Java.IO and Java.Lang.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.Res;
using Android.Host;
using Android.OS;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string VibratorService = "vibrator";
        static readonly Vibrator vibrator = new Vibrator();

        public Context ApplicationContext => Android.App.Application.Context ?? this;
        public AssetManager Assets { get; } = new AssetManager();

        public Java.IO.File FilesDir
        {
            get { var p = Path.Combine(Device.DataFolder, "files"); Directory.CreateDirectory(p); return new Java.IO.File(p); }
        }

        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(Path.Combine(Device.DataFolder, "shared_prefs", name + ".xml"));
        /// <summary>
        /// Only the vibrator name gives a service here. Android also returns managers for its other
        /// services, such as audio or connectivity.
        /// </summary>
        public object GetSystemService(string name) => name == VibratorService ? vibrator : null;

        /// <summary>
        /// An intent with no component is only logged here. Android resolves it to a matching
        /// activity, possibly of another app, and throws ActivityNotFoundException if none matches.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            if (intent.Component != null) Android.App.Activity.Launch(intent.Component, intent);
            else Device.Report(intent.Describe());
        }
    }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND", ActionView = "android.intent.action.VIEW";
        public const string ExtraEmail = "android.intent.extra.EMAIL", ExtraSubject = "android.intent.extra.SUBJECT", ExtraText = "android.intent.extra.TEXT";
        internal System.Type Component;
        internal ActivityFlags Flags;
        internal string MimeType;
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context context, System.Type type) { Component = type; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetType(string type) { MimeType = type; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v as string : null;
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;

        // `intent: ACTION DATA type=T key=value ...`
        internal string Describe()
        {
            var s = "intent: " + Action;
            if (Data != null) s += " " + Data;
            if (MimeType != null) s += " type=" + MimeType;
            foreach (var e in extras) s += " " + e.Key + "=" + (e.Value is string[] a ? string.Join(",", a) : e.Value);
            return s;
        }
    }

    [Flags]
    public enum ActivityFlags { NewTask = 0x10000000, ClearTop = 0x4000000 }
    public enum FileCreationMode { Private = 0 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    // Kept as Android's XML in {DataFolder}/shared_prefs/{name}.xml, read on every call.
    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly object gate = new object();
        readonly string file;
        readonly List<(string Key, object Value)> edits = new List<(string, object)>();

        public SharedPreferences(string file) { this.file = file; }

        Dictionary<string, object> Read()
        {
            var map = new Dictionary<string, object>();
            if (!File.Exists(file)) return map;
            foreach (var e in XDocument.Load(file, LoadOptions.PreserveWhitespace).Root.Elements())
            {
                string k = (string)e.Attribute("name"), v = (string)e.Attribute("value");
                switch (e.Name.LocalName)
                {
                    case "string": map[k] = e.Value; break;
                    case "boolean": map[k] = bool.Parse(v); break;
                    case "int": map[k] = int.Parse(v); break;
                }
            }
            return map;
        }

        object Get(string key) { lock (gate) return Read().TryGetValue(key, out var v) ? v : null; }
        public string GetString(string key, string defValue) => (string)Get(key) ?? defValue;
        public bool GetBoolean(string key, bool defValue) => Get(key) is object v ? (bool)v : defValue;
        public int GetInt(string key, int defValue) => Get(key) is object v ? (int)v : defValue;
        public bool Contains(string key) => Get(key) != null;
        public ISharedPreferencesEditor Edit() => new SharedPreferences(file);

        public ISharedPreferencesEditor PutString(string key, string value) { edits.Add((key, value)); return this; }
        public ISharedPreferencesEditor PutBoolean(string key, bool value) { edits.Add((key, value)); return this; }
        public ISharedPreferencesEditor PutInt(string key, int value) { edits.Add((key, value)); return this; }
        public ISharedPreferencesEditor Remove(string key) { edits.Add((key, null)); return this; }
        /// <summary>
        /// Apply writes the file synchronously here, exactly as Commit does. Android's Apply
        /// updates the in-memory values at once and writes them to disk in the background.
        /// </summary>
        public void Apply() => Commit();

        public bool Commit()
        {
            lock (gate)
            {
                var map = Read();
                foreach (var (k, v) in edits) { if (v == null) map.Remove(k); else map[k] = v; }
                edits.Clear();
                var root = new XElement("map", map.Select(p => p.Value is string s ? new XElement("string", new XAttribute("name", p.Key), s)
                    : new XElement(p.Value is bool ? "boolean" : "int", new XAttribute("name", p.Key), new XAttribute("value", p.Value))));
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "<?xml version='1.0' encoding='utf-8' standalone='yes' ?>\n" + root + "\n");
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Landscape = 0, Portrait = 1 }
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content.Res
{
    /// <summary>
    /// Has no members here. Android's AssetManager opens and lists the assets packaged with the
    /// app.
    /// </summary>
    public class AssetManager { }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
    }
}

namespace Java.Lang
{
    public class Object : IDisposable
    {
        /// <summary>
        /// Does nothing here. Xamarin.Android's Dispose releases the reference to the Java peer
        /// object.
        /// </summary>
        public void Dispose() { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }
}
