using System;
using Android.Content;
using App2Win_2.Droid.Services;

namespace App2Win_2.Droid.Helpers
{
    /// <summary>
    /// Starts and binds the LocationService through the application context and passes its
    /// connection on as LocationServiceConnected.
    /// </summary>
    public class LocationHelper
    {
        // Declared before Current, since static initializers run in order and the constructor
        // uses it.
        private static readonly LocationServiceConnection connection = new LocationServiceConnection();

        public static LocationHelper Current { get; } = new LocationHelper();
        public event EventHandler<ServiceConnectedEventArgs> LocationServiceConnected;

        /// <summary>
        /// Null until the service has connected.
        /// </summary>
        public LocationService LocationService => connection.Binder?.Service;

        private LocationHelper()
        {
            connection.ServiceConnected += (sender, e) => LocationServiceConnected?.Invoke(this, e);
        }

        public static void StartLocationService()
        {
            var context = Android.App.Application.Context;
            context.StartService(new Intent(context, typeof(LocationService)));
            context.BindService(new Intent(context, typeof(LocationService)), connection, Bind.AutoCreate);
        }

        public static void StopLocationService()
        {
            var context = Android.App.Application.Context;
            if (connection.Binder != null && connection.Binder.IsBound)
            {
                context.UnbindService(connection);
                connection.Binder.IsBound = false;
            }
            context.StopService(new Intent(context, typeof(LocationService)));
        }
    }
}
