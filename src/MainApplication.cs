/*
 * On process start, this custom Application registers itself with the CurrentActivity plugin, so
 * other code can reach the foreground activity. Debugging is switched off.
 */
using Android.App;
using Android.Content;
using Android_AYP2;
using System;

namespace Android_AYP2
{
    [Application(Debuggable = false)]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, Android.Runtime.JniHandleOwnership transer) : base(handle, transer)
        {

        }

        public override void OnCreate()
        {
            base.OnCreate();

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this);
        }
    }
}
