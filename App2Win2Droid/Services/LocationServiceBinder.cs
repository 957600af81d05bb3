/*
 * Binder that hands a bound client the LocationService instance it was built with. IsBound is a
 * flag that callers set themselves.
 */
using Android.OS;

namespace App2Win_2.Droid.Services
{
    public class LocationServiceBinder : Binder
    {
        protected LocationService service;
        public LocationService Service => service;
        public bool IsBound { get; set; }

        public LocationServiceBinder(LocationService service)
        {
            this.service = service;
        }
    }
}
