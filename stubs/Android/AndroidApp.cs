// Stand-in of Android.Content and Android.App: contexts, intents, activities with their
// lifecycle, services with their binding, and the system services the app asks for. Starting
// an activity runs OnCreate, OnStart and OnResume on the main thread, as Android does for an
// ordinary activity; a view intent on an http(s) address opens the phone's browser (printed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.Res;
using Android.OS;
using AndroidStandIn;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string LocationService = "location";

        public AssetManager Assets => AssetManager.Instance;

        public Resources Resources { get; } = new Resources();

        public virtual void StartActivity(Intent intent) => Phone.StartActivity(intent);

        public virtual ComponentName StartService(Intent service) => Phone.StartService(service);

        public virtual bool StopService(Intent service) => Phone.StopService(service);

        public virtual bool BindService(Intent service, IServiceConnection conn, Bind flags) => Phone.BindService(service, conn, flags);

        public virtual void UnbindService(IServiceConnection conn) => Phone.UnbindService(conn);

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService:
                    return ActivityManager.Instance;
                case LocationService:
                    return Android.Locations.LocationManager.Instance;
                default:
                    return null;
            }
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; private set; }
        public string Package { get; private set; }
        internal Type Component { get; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public interface IServiceConnection
    {
        void OnServiceConnected(ComponentName name, IBinder service);
        void OnServiceDisconnected(ComponentName name);
    }

    [Flags]
    public enum Bind
    {
        None = 0,
        AutoCreate = 1
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's Assets folder, copied beside the program.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Assets");

        public AssetFileDescriptor OpenFd(string fileName) => new AssetFileDescriptor(Find(fileName));

        internal static string Find(string fileName)
        {
            var path = Path.Combine(Root, fileName);
            if (!File.Exists(path))
                throw new Java.IO.FileNotFoundException(fileName);
            return path;
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        internal AssetFileDescriptor(string path)
        {
            FileDescriptor = new Java.IO.FileDescriptor { Path = path };
            Length = new FileInfo(path).Length;
        }

        public Java.IO.FileDescriptor FileDescriptor { get; }
        /// <summary>
        /// Always 0 here, since each asset is a whole file of its own; on Android it is where the
        /// asset starts inside the app's package file.
        /// </summary>
        public long StartOffset => 0;
        public long Length { get; }

        /// <summary>
        /// Does nothing here; on Android, Close releases the descriptor.
        /// </summary>
        public void Close()
        {
        }
    }

    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Java.IO
{
    public class FileNotFoundException : System.IO.IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    public class Application : Android.Content.ContextWrapper
    {
        public static Android.Content.Context Context { get; } = new Application();
    }

    public class Activity : Android.Content.ContextWrapper
    {
        public Android.Content.Intent Intent { get; internal set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Phone.Finish(this);

        internal void Create() => OnCreate(null);
        internal void Start() => OnStart();
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Stop() => OnStop();
        internal void Destroy() => OnDestroy();
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags
    {
        None = 0
    }

    public abstract class Service : Android.Content.ContextWrapper
    {
        public abstract IBinder OnBind(Android.Content.Intent intent);
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Android.Content.Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual void OnDestroy() { }
    }

    /// <summary>Reports this machine's memory.</summary>
    public class ActivityManager : Java.Lang.Object
    {
        internal static readonly ActivityManager Instance = new ActivityManager();

        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            // Only TotalMem is filled here, from what the .NET garbage collector reports as the
            // memory it may use; Android sets the device's total memory and also fills AvailMem,
            // Threshold and LowMemory.
            outInfo.TotalMem = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }
        }
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}
