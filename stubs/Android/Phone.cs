// Stand-in of the phone's system side: the activity stack, the services, the browser that view
// intents open and the launcher's entry point. Everything here runs on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace AndroidStandIn
{
    public static class Phone
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static readonly Dictionary<IServiceConnection, Type> bindings = new Dictionary<IServiceConnection, Type>();

        /// <summary>The addresses the phone's browser opened, in order.</summary>
        public static readonly List<string> Browser = new List<string>();

        public static Activity CurrentActivity => stack.LastOrDefault();

        /// <summary>Starts the activity of the app marked MainLauncher, as the home screen does.</summary>
        public static void Launch(Assembly app)
        {
            MainLoop.Start();
            var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            MainLoop.Post(() => StartActivity(new Intent(Android.App.Application.Context, launcher)));
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Component != null)
            {
                MainLoop.Post(() => Open(intent));
                return;
            }
            var scheme = intent.Data?.Scheme;
            if (intent.Action == Intent.ActionView && intent.Package == null && (scheme == "http" || scheme == "https"))
            {
                Browser.Add(intent.Data.ToString());
                Console.WriteLine("[browser] " + intent.Data);
                return;
            }
            throw new ActivityNotFoundException("No Activity found to handle " + intent.Action + " " + intent.Data + (intent.Package != null ? " in " + intent.Package : ""));
        }

        static void Open(Intent intent)
        {
            var previous = CurrentActivity;
            previous?.Pause();
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            stack.Add(activity);
            activity.Create();
            activity.Start();
            activity.Resume();
            if (previous != null)
            {
                previous.Stop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    stack.Remove(previous);
                    previous.Destroy();
                }
            }
        }

        internal static void Finish(Activity activity)
        {
            MainLoop.Post(() =>
            {
                if (!stack.Remove(activity))
                    return;
                activity.Pause();
                activity.Stop();
                activity.Destroy();
                var next = CurrentActivity;
                if (next != null)
                {
                    next.Start();
                    next.Resume();
                }
            });
        }

        /// <summary>Closes the app, as the phone does when the user swipes it away: every activity ends.</summary>
        public static void Quit()
        {
            MainLoop.Start();
            MainLoop.Invoke(() =>
            {
                CurrentActivity?.Pause();
                foreach (var activity in Enumerable.Reverse(stack.ToList()))
                {
                    stack.Remove(activity);
                    activity.Stop();
                    activity.Destroy();
                }
            });
        }

        /// <summary>The phone's back button.</summary>
        public static void PressBack() => CurrentActivity?.OnBackPressed();

        static Service Ensure(Type type)
        {
            if (!services.TryGetValue(type, out var service))
            {
                service = (Service)Activator.CreateInstance(type);
                services[type] = service;
                service.OnCreate();
            }
            return service;
        }

        internal static ComponentName StartService(Intent intent)
        {
            MainLoop.Post(() => Ensure(intent.Component).OnStartCommand(intent, StartCommandFlags.None, 1));
            return new ComponentName(intent.Component.FullName);
        }

        internal static bool StopService(Intent intent)
        {
            MainLoop.Post(() =>
            {
                if (services.Remove(intent.Component, out var service) && !bindings.ContainsValue(intent.Component))
                    service.OnDestroy();
            });
            return true;
        }

        internal static bool BindService(Intent intent, IServiceConnection connection, Bind flags)
        {
            MainLoop.Post(() =>
            {
                if (!services.ContainsKey(intent.Component) && !flags.HasFlag(Bind.AutoCreate))
                    return;
                var binder = Ensure(intent.Component).OnBind(intent);
                bindings[connection] = intent.Component;
                connection.OnServiceConnected(new ComponentName(intent.Component.FullName), binder);
            });
            return true;
        }

        internal static void UnbindService(IServiceConnection connection)
        {
            MainLoop.Post(() => bindings.Remove(connection));
        }
    }
}
