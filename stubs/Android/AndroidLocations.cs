// Stand-in of Android.Locations: the location manager hands the positions that the GPS
// stand-in reports to the listeners registered with it, on the main thread.
using System;
using System.Collections.Generic;
using Android.OS;
using AndroidStandIn;

namespace Android.Locations
{
    public enum Availability
    {
        OutOfService = 0,
        TemporarilyUnavailable = 1,
        Available = 2
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public float Accuracy { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        internal static readonly LocationManager Instance = new LocationManager();

        readonly List<ILocationListener> listeners = new List<ILocationListener>();

        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            // Provider, minTime and minDistance are ignored here, so each registered listener gets
            // every reported position; Android delivers only that provider's fixes, spaced by
            // those limits.
            if (!listeners.Contains(listener))
                listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener)
        {
            listeners.Remove(listener);
        }

        internal void Report(double latitude, double longitude)
        {
            // Only OnLocationChanged is ever called here, with Accuracy fixed at 5; on Android the
            // accuracy comes from each fix.
            foreach (var listener in listeners.ToArray())
                listener.OnLocationChanged(new Location(GpsProvider) { Latitude = latitude, Longitude = longitude, Accuracy = 5f });
        }
    }

    public class LocationChangedEventArgs : EventArgs
    {
        public LocationChangedEventArgs(Location location)
        {
            Location = location;
        }

        public Location Location { get; }
    }

    public class ProviderDisabledEventArgs : EventArgs
    {
        public ProviderDisabledEventArgs(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
    }

    public class ProviderEnabledEventArgs : EventArgs
    {
        public ProviderEnabledEventArgs(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(string provider, Availability status, Bundle extras)
        {
            Provider = provider;
            Status = status;
            Extras = extras;
        }

        public string Provider { get; }
        public Availability Status { get; }
        public Bundle Extras { get; }
    }
}

namespace AndroidStandIn
{
    /// <summary>The GPS stand-in: a position reported here reaches the location listeners.</summary>
    public static class Gps
    {
        public static void Report(double latitude, double longitude) =>
            MainLoop.Post(() => Android.Locations.LocationManager.Instance.Report(latitude, longitude));
    }
}
