/*
 * Android service that, once created, registers itself with the system location manager for GPS
 * fixes. It republishes every listener callback as a .NET event, with the service as sender.
 * Clients that bind to it get a LocationServiceBinder wrapping this instance, through which they
 * can subscribe to those events. Updates stop when the service is destroyed, and callbacks that
 * arrive while no handler is attached are dropped.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;

namespace App2Win_2.Droid.Services
{
    /// <summary>
    /// Listens to the GPS provider while it runs and raises each callback as an event.
    /// </summary>
    [Service]
    public class LocationService : Service, ILocationListener
    {
        public event EventHandler<LocationChangedEventArgs> LocationChanged;
        public event EventHandler<ProviderDisabledEventArgs> ProviderDisabled;
        public event EventHandler<ProviderEnabledEventArgs> ProviderEnabled;
        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        private LocationManager locationManager;

        public override IBinder OnBind(Intent intent)
        {
            return new LocationServiceBinder(this);
        }

        public override void OnCreate()
        {
            base.OnCreate();
            locationManager = GetSystemService(Context.LocationService) as LocationManager;
            // Asks for at least 2000 ms between fixes and a minimum distance of 0 m, so fixes keep
            // coming even when the device doesn't move; this service is the listener.
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 2000, 0, this);
        }

        public override void OnDestroy()
        {
            if (locationManager != null)
                locationManager.RemoveUpdates(this);
            base.OnDestroy();
        }

        public void OnLocationChanged(Location location)
        {
            LocationChanged?.Invoke(this, new LocationChangedEventArgs(location));
        }

        public void OnProviderDisabled(string provider)
        {
            ProviderDisabled?.Invoke(this, new ProviderDisabledEventArgs(provider));
        }

        public void OnProviderEnabled(string provider)
        {
            ProviderEnabled?.Invoke(this, new ProviderEnabledEventArgs(provider));
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(provider, status, extras));
        }
    }
}
