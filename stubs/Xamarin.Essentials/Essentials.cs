// Stand-in for Xamarin.Essentials: Platform, Browser, Connectivity and MediaPicker on the stand-in device.
using System.IO;
using System.Threading.Tasks;
using Android.Host;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Results are dropped here, while Xamarin.Essentials uses them to complete its pending
        /// permission requests.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        /// <summary>
        /// No browser opens; the URI is only reported.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode) { Device.Report("browser: " + uri); return Task.CompletedTask; }
    }

    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => Device.NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public class MediaPickerOptions { }

    public class FileResult
    {
        public FileResult(string fullPath) { FullPath = fullPath; }
        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);
        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class MediaPicker
    {
        // Hands back the photo set by `pick PATH` once; none means the user cancelled.
        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null)
        {
            var path = Device.PickedPhoto;
            Device.PickedPhoto = null;
            return Task.FromResult(path == null ? null : new FileResult(path));
        }
    }
}
