// Stand-in for Xamarin.Android: Android.Graphics, Media, OS, Text, Net, Runtime, and the namespaces only named by `using`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Host;

namespace Android.Graphics
{
    public class Typeface
    {
        Typeface() { }

        // Android fails with "Font asset not found" when the file is missing.
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", path))) throw new Java.Lang.RuntimeException("Font asset not found " + path);
            return new Typeface();
        }
    }
}

namespace Android.Media
{
    // Plays nothing: reports what it would play.
    public class MediaPlayer
    {
        string name;
        public bool Looping { get; set; }
        public bool IsPlaying { get; private set; }
        public static MediaPlayer Create(Context context, int rawResId) => new MediaPlayer { name = Res.Name("Raw", rawResId) ?? rawResId.ToString() };
        public void SetVolume(float leftVolume, float rightVolume) { }
        public void Start() { IsPlaying = true; Device.Report("music: " + name); }
        public void Stop() { if (IsPlaying) Device.Report("music stopped: " + name); IsPlaying = false; }
        public void Release() => Stop();
    }

    public class SoundPool
    {
        readonly List<string> sounds = new List<string>();

        public class Builder
        {
            /// <summary>
            /// The stream limit is ignored here. Android stops a lower-priority stream once the
            /// limit is reached, but here nothing is limited.
            /// </summary>
            public Builder SetMaxStreams(int maxStreams) => this;
            public SoundPool Build() => new SoundPool();
        }

        public int Load(Context context, int rawResId, int priority)
        {
            sounds.Add(Res.Name("Raw", rawResId) ?? rawResId.ToString());
            return sounds.Count;
        }

        public int Play(int soundId, float leftVolume, float rightVolume, int priority, int loop, float rate)
        {
            if (soundId < 1 || soundId > sounds.Count) return 0;
            Device.Report("sound: " + sounds[soundId - 1] + " " + leftVolume.ToString("0.##", CultureInfo.InvariantCulture));
            return soundId;
        }
    }
}

namespace Android.OS
{
    /// <summary>
    /// Empty here. Android's Bundle holds typed key-value pairs.
    /// </summary>
    public class Bundle { }

    public class Vibrator
    {
        public void Vibrate(long milliseconds) => Device.Report("vibrate: " + milliseconds + " ms");
    }
}

namespace Android.Text
{
    // Simplified: a filter maps the whole new text to what is kept.
    public interface IInputFilter { string Filter(string text); }

    public class InputFilterLengthFilter : IInputFilter
    {
        readonly int max;
        public InputFilterLengthFilter(int max) { this.max = max; }
        public string Filter(string text) => text.Length > max ? text.Substring(0, max) : text;
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string s;
        Uri(string s) { this.s = s; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => s;
        public string Path => System.Uri.TryCreate(s, UriKind.Absolute, out var u) ? System.Uri.UnescapeDataString(u.AbsolutePath) : s;
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public class GeneratedEnumAttribute : Attribute { }
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}

namespace Java.Util { }
namespace Android.Animation { }
namespace Android.Graphics.Drawables { }
namespace Android.Icu.Util { }
namespace Android.Provider { }
namespace Android.Speech { }
namespace Android.Util { }
namespace Android.Views.InputMethods { }
namespace Android.Text.Method { }
namespace Android.Print { }
namespace Android.Preferences { }
namespace Android.Hardware.Display { }
