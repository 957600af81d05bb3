using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.OS;
using Android.Util;
using App2Win_2.Droid.Helpers;
using App2Win_2.Droid.Services;
using App2Win_2.Helpers;
using HockeyApp.Android;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms.Android;

namespace App2Win_2.Droid
{
    [Activity(Label = "ToWin", Icon = "@drawable/icon", 
              Theme = "@style/MainTheme", 
              MainLauncher = false, 
              ConfigurationChanges = ConfigChanges.KeyboardHidden
              | ConfigChanges.Orientation 
              | ConfigChanges.ScreenSize, 
              ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Shared tag for all log lines from this layer, including the debug logger.
        /// </summary>
        public static readonly string TAG = "ATW";
        public Helpers.ResourceCache Cache { get; private set; }

        /// <summary>
        /// Order matters: layout resources before base.OnCreate, Forms.Init before anything that
        /// uses Forms or MessagingCenter, and event wiring before the service starts.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);
            CrossCurrentActivity.Current.Init(this, bundle);
            Xamarin.Forms.Forms.Init(this, bundle);

            CrashManager.Register(this); //HOCKEYAPP CRASH logs

            ZXing.Net.Mobile.Forms.Android.Platform.Init();

            // Takes over the cache the splash screen built, so it must already be filled before
            // this activity is created.
            Cache = SplashActivity.Cache;

            //registrace pro poslouchani prichozich zprav z LocationHelperu (EventHandler provazan na vnitrni metody)
            LocationHelper.Current.LocationServiceConnected +=
                (object sender, ServiceConnectedEventArgs e) => {
                    Log.Debug(TAG, "ServiceConnected Event Raised");
                    // Handlers attach only after the service connects, because the service object
                    // is not reachable before then.
                    LocationHelper.Current.LocationService.LocationChanged += HandleLocationChanged;
                    LocationHelper.Current.LocationService.ProviderDisabled += HandleProviderDisabled;
                    LocationHelper.Current.LocationService.ProviderEnabled += HandleProviderEnabled;
                    LocationHelper.Current.LocationService.StatusChanged += HandleStatusChanged;
                };

            //volani location helperu v Pcls setridi, ma jen jednu metodu do Android Activity a tim je to vse s nim.
            //je to jen obal, ktery tady zbytku kodu protlaci spojeni s location service a prislusne callbacky.
            LocationHelper.StartLocationService();


            //výchozí bod appky
            LoadApplication(new App());

        }

        /// <summary>
        /// Each step is wrapped on its own so that a failure stopping the service still lets
        /// base.OnDestroy run.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                LocationHelper.StopLocationService();
            }
            catch (System.Exception)
            {
            }

            try
            {
                base.OnDestroy();
            }
            catch (System.Exception)
            {
            }
        }

        //location posilani, kdyz se nejakej location event objevi(posilano location helperem) 
        //posiluju ho jeste  aplikici pres
        public void HandleLocationChanged(object sender, LocationChangedEventArgs e)
        {
            // Accuracy is overwritten with a fixed value before anything reads it.
            e.Location.Accuracy = 1.0f; //chodivalo naforou HW *FirmwareBug* pokud nenastaven
            Log.Info(TAG, "Foreground updating");

            //posle se cislo gps suradnic pres messaging center ke zpracovani
            var locationMessage = new LocationBean();
            locationMessage.Latitude = e.Location.Latitude;
            locationMessage.Longitude = e.Location.Longitude;

            //poslou se to pomoci messaging center?
            //Fire and forget - oda zpravu...
            MessagingCenter.Send<object, LocationBean>(this, "LocationChanged", locationMessage);
        }

        //vnitrni metody pro provazani EventHandleru

        /// <summary>
        /// server disabled event
        /// </summary>
        public void HandleProviderDisabled(object sender, ProviderDisabledEventArgs e)
        {
            //MessagingCenter - rozhrani Pcls pro tranít správa sám sobě (obdoba EventHandleru, mezi těmito tědu, aby se nemuselo řešit předávání reference na useccess-point
            MessagingCenter.Send<object, bool>(this, "LocationStatus", true);
            Log.Debug(TAG, "Location provider disabled event raised");
        }

        /// <summary>
        /// server enabled event
        /// </summary>
        public void HandleProviderEnabled(object sender, ProviderEnabledEventArgs e)
        {
            // False means the provider is back on.
            MessagingCenter.Send<object, bool>(this, "LocationStatus", false);
            Log.Debug(TAG, "Location provider enabled event raised");
        }

        /// <summary>
        /// status changed event
        /// </summary>
        public void HandleStatusChanged(object sender, StatusChangedEventArgs e)
        {
            // Only logged; status changes are not forwarded to shared code.
            Log.Debug(TAG, "Location status changed, event raised");
        }


    }
}
