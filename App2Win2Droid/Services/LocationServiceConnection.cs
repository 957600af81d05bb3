/*
 * Receives Android's bind callbacks. A LocationServiceBinder is stored in Binder, flagged as bound
 * and announced through ServiceConnected, while any other binder is ignored and leaves Binder and
 * the event untouched. A disconnect only clears the flag and keeps the stored Binder.
 */
using System;
using Android.Content;
using Android.OS;

namespace App2Win_2.Droid.Services
{
    /// <summary>
    /// Keeps the binder of the connected LocationService and raises ServiceConnected with it.
    /// </summary>
    public class LocationServiceConnection : Java.Lang.Object, IServiceConnection
    {
        public event EventHandler<ServiceConnectedEventArgs> ServiceConnected;
        public LocationServiceBinder Binder { get; private set; }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            var serviceBinder = service as LocationServiceBinder;
            if (serviceBinder == null)
                return;

            Binder = serviceBinder;
            Binder.IsBound = true;
            ServiceConnected?.Invoke(this, new ServiceConnectedEventArgs() { Binder = service });
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            if (Binder != null)
                Binder.IsBound = false;
        }
    }
}
