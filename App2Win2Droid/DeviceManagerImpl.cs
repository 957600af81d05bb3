/*
 * Reports device facts to shared code through the IDeviceManager dependency: the Android API
 * level, total RAM in megabytes, and screen width and height in density-independent pixels. The
 * screen methods divide the application context's pixel metrics by their density. The RAM query
 * goes through the current activity's activity manager.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using App2Win_2.Interfaces;
using Java.Lang;
using Plugin.CurrentActivity;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(App2Win_2.Droid.DeviceManagerImpl))]

namespace App2Win_2.Droid
{
    internal class DeviceManagerImpl : Java.Lang.Object, IDeviceManager
    {
        public int GetOsVersionInt()
        {
            // SdkInt holds the API level, also one newer than the enum names.
            return (int)Build.VERSION.SdkInt;
        }

        public int GetTotalRamInMb()
        {
            var activityManager = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.GetSystemService(Context.ActivityService) as ActivityManager;
            var memoryInfo = new ActivityManager.MemoryInfo();
            activityManager.GetMemoryInfo(memoryInfo);
            // TotalMem is in bytes, and dividing twice by 1024 gives whole mebibytes. For example,
            // 3,221,225,472 bytes becomes 3072.
            return (int)(memoryInfo.TotalMem / 1024 / 1024);
        }

        public int GetScreenXDp()
        {
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            return ConvertPixelsToDp(metrics.WidthPixels);
        }

        public int GetScreenYDp()
        {
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            return ConvertPixelsToDp(metrics.HeightPixels);
        }

        private int ConvertPixelsToDp(int pixelValue)
        {
            var metrics = Android.App.Application.Context.Resources.DisplayMetrics;
            // Density is the scale from dp to pixels, so 1080 px at density 2.75 gives 392.7, and
            // the int cast truncates it to 392.
            return (int)(pixelValue / metrics.Density);
        }
    }
}
