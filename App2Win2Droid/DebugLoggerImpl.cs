/*
 * Sends log calls from shared code to Android's log under MainActivity's tag; the assembly
 * attribute registers this class so Xamarin.Forms can resolve it for that interface.
 */
using System;
using Android.Util;
using App2Win_2.Interfaces;
using Java.Lang;

[assembly: Xamarin.Forms.Dependency(typeof(App2Win_2.Droid.DebugLoggerImpl))]

namespace App2Win_2.Droid
{
    public class DebugLoggerImpl : Java.Lang.Object, IDebugLogger
    {
        /// <summary>
        /// Xamarin.Forms creates the instance through this parameterless constructor.
        /// </summary>
        public DebugLoggerImpl()
        {
        }

        public void Error(string text)
        {
            Log.Error(MainActivity.TAG, text);
        }

        public void Info(string text)
        {
            Log.Info(MainActivity.TAG, text);
        }

        public void Warn(string text)
        {
            Log.Warn(MainActivity.TAG, text);
        }
    }
}
