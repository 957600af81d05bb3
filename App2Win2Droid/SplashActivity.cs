/*
 * Launcher activity that shows the splash theme, initializes Xamarin.Forms, loads the font cache
 * on a background task and then opens MainActivity. NoHistory drops it from the back stack once it
 * is left.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Util;
using App2Win_2.Droid.Helpers;
using Plugin.CurrentActivity;
using Xamarin.Forms;

namespace App2Win_2.Droid
{
    [Activity(Theme = "@style/MyTheme.Splash", MainLauncher = true, ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        static readonly string TAG = MainActivity.TAG;
        public static ResourceCache Cache { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            Log.Debug(TAG, "SplashActivity.OnCreate");
        }

        protected override void OnResume()
        {
            base.OnResume();

            // The task is created cold and started only after its continuation is attached. Cache
            // is assigned on the worker thread.
            Task startupWork = new Task(() =>
            {
                Cache = new ResourceCache(Assets);
                Cache.Load();
            });

            // Continue when the task that loads fonts is finished.
            startupWork.ContinueWith(t =>
            {
                // This runs on the UI thread through the captured synchronization context. Because
                // no continuation options are given, it also runs if font loading threw.
                StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
            }, TaskScheduler.FromCurrentSynchronizationContext());

            startupWork.Start();
        }
    }
}
