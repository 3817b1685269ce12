using System;
using System.IO;
using System.Linq;
using Android.Host;
using Xunit;

// The app and its stand-ins keep static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Android_AYP2.Tests
{
    // Starts the app through the launcher, as `dotnet run` does, on a data folder of its own.
    public abstract class AppTest : IDisposable
    {
        protected readonly string strDataFolder = Path.Combine(Path.GetTempPath(), "ayp-test-" + Guid.NewGuid().ToString("N"));
        protected Launcher host;
        protected MainActivity app;

        // A fresh device and the option defaults of a first start; data already in the folder stays.
        protected string Start()
        {
            MainActivity.boolMusicOn = MainActivity.boolSoundOn = MainActivity.boolVibrationOn = true;
            MainActivity.boolRandomDeck = MainActivity.boolHideResult = MainActivity.boolAdFree = false;
            MainActivity.boolPracticeRound = MainActivity.boolMultiplayer = MainActivity.boolOnlineMultiplayer = false;
            MainActivity.intPracticeCardNumber = 5;
            MainActivity.intPracticeTime = 0;
            MainActivity.intNextTask = 0;
            MainActivity.intCurrentLayout = 0;
            Plugin.InAppBilling.CrossInAppBilling.SetPaidForTest(false);

            host = new Launcher(strDataFolder);
            int intFirst = Device.Log.Count;
            app = (MainActivity)host.Start();
            return string.Join("\n", Device.Log.Skip(intFirst));
        }

        protected string Do(params string[] commands) => string.Join("\n", commands.Select(c => host.Do(c)));

        // The line that `screen` prints for a view id, "" when it is not shown.
        protected string Shown(string id) => Do("screen").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(id + " ")) ?? "";

        protected void WritePrefs(string name, string key, string value)
        {
            var editor = Android.App.Application.Context.GetSharedPreferences(name, Android.Content.FileCreationMode.Private).Edit();
            editor.PutString(key, value);
            editor.Commit();
        }

        protected string DatabaseJson() => File.ReadAllText(Path.Combine(strDataFolder, "firebase", "database.json"));

        public void Dispose()
        {
            if (Directory.Exists(strDataFolder)) Directory.Delete(strDataFolder, true);
        }
    }
}
