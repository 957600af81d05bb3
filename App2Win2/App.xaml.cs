/*
 * Creates the shared REST helper and a master-detail main page, then relays location updates into
 * logo lookups while the app is in the foreground. Each "LocationChanged" message asks the server
 * for a logo at those coordinates, stores any new URL in Constants and broadcasts it as
 * "LogoReady". OnStart and OnResume subscribe; OnSleep unsubscribes and clears the flag so the
 * next resume subscribes again.
 */
using System;
using Acr.Settings;
using Newtonsoft.Json;
using Plugin.Connectivity;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using App2Win_2.Helpers;
using App2Win_2.Pages;

namespace App2Win_2
{
	public partial class App : Application
	{
		public static RestApiHelper RestHelper { get; internal set; }
		public static INavigation MasterNavigation;
		public static MenuPage MenuPage { get; internal set; }
		public static readonly bool IS_DEBUG;
		public static double ScreenWidth, ScreenHeight;

		public App ()
		{
			InitializeComponent ();
            // Must be set before any location message is handled, because the handler calls
            // App.RestHelper.
            RestHelper = new RestApiHelper();
            
            MainPage = new Pages.MasterDetailPage
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.White
			};
		}

		protected override void OnStart ()
		{
            SubscribeLocationChange();
		}

		protected override void OnResume ()
		{
            SubscribeLocationChange();
		}

        protected override void OnSleep ()
		{
            MessagingCenter.Unsubscribe<object, LocationBean>(this, "LocationChanged");
            LocationChangeSubscribed = false;
		}

        /// <summary>
        /// Guards against a second subscription, which would run the lookup twice for each
        /// location.
        /// </summary>
        bool LocationChangeSubscribed = false;
        private void SubscribeLocationChange()
        {
            if (LocationChangeSubscribed)
            {
                return;
            }
            LocationChangeSubscribed = true;
            MessagingCenter.Subscribe<object, LocationBean>(this, "LocationChanged", async (sender, bean) => {
                var res = await App.RestHelper.RequestLogoByPosition(bean.Latitude, bean.Longitude);
                // Only a successful, non-null URL that differs from the stored one is broadcast,
                // so repeated positions in the same place send no duplicate "LogoReady".
                if (res.Success && res.LogoUrl != null && !res.LogoUrl.Equals(Constants.LocationCustomMallLogo)) {
                    Constants.LocationCustomMallLogo = res.LogoUrl;
                    MessagingCenter.Send<object, RequestLogoByPositionResult>(this, "LogoReady", res);                     
                }
            });    
        }   
	}
}
