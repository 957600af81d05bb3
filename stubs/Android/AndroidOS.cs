// Stand-in of Android.OS, Android.Util, Android.Net and Android.Content.PM: bundles, binders,
// the build version, the log (to standard error, as logcat) and URIs.
using System;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public class PersistableBundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Always P (28) here; on a device it is that device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);

        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            // Always 0 here; Android's Log methods return the number of bytes written.
            return 0;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; } = 1080;
        public int HeightPixels { get; } = 1920;
        public float Density { get; } = 3f;
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly System.Uri uri;

        Uri(System.Uri uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uriString) => new Uri(new System.Uri(uriString, UriKind.RelativeOrAbsolute));

        public string Scheme => uri.IsAbsoluteUri ? uri.Scheme : null;

        public override string ToString() => uri.OriginalString;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        KeyboardHidden = 0x20,
        ScreenSize = 0x400
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }
}
