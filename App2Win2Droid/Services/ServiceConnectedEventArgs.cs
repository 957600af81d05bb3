/*
 * Event data carrying the IBinder received when a service connects.
 */
using Android.OS;

namespace App2Win_2.Droid.Services
{
    public class ServiceConnectedEventArgs : System.EventArgs
    {
        public IBinder Binder { get; set; }
    }
}
