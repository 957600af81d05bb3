/*
 * Shopper login page. It sends the username and password to the REST helper, stores the returned
 * token and moves on to SelectorPage. A _sending flag and disabled controls block a second send
 * while a request is pending. On failure or with no connection, a popup is shown, and its Ok
 * command is what turns the controls back on.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.CustomControls;
using Newtonsoft.Json;
using App2Win_2.Helpers;
using App2Win_2.Models;
using Plugin.Connectivity;
using Acr.Settings;

namespace App2Win_2.PagesShopper
{
    public partial class ShopperLoginPage : ContentPage
    {
        /// <summary>
        /// Makes the width setup in OnSizeAllocated happen only on the first size allocation.
        /// </summary>
        private Boolean _drawed = false;

        // Per evitare doppio invio richiesta
        Boolean _sending = false;

        public ShopperLoginPage()
        {
            InitializeComponent();

            // Pressing enter in the username field moves focus to the password field.
            EntryUsername.Completed += (s, e) =>
            {
                EntryPassword.Focus();
            };

        }

        // INVIO
        async void OnButtonLogin(object sender, EventArgs args)
        {

            // DisableInteraction returns true if a send is already in progress, so a second tap
            // does nothing.
            if (DisableInteraction())
            {
                return;
            }

            // Controllo se connessione disponibile
            if (!CrossConnectivity.Current.IsConnected)
            {

                // The controls stay disabled until the user confirms the popup.
                ThePopupWrapper.ShowSimplePopup(
                    ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Connessione assente",
                    "Controlla la tua connessione internet e riprova.",
                    "Ok",
                    new Command(() => {

                        EnableInteraction();

                    })
                );

                return;
            }

            string username = EntryUsername.GetInputValue();
            string password = EntryPassword.GetInputValue();

            ShopperLoginApiResult ApiResult = await App.RestHelper.ShopperLogin(username, password);

            if (ApiResult.Success)
            {

                // The token is saved before navigating, so the next page can already use it. On
                // success the controls are never re-enabled, because the user leaves this page.
                A2WSettings.ShopperSetToken(ApiResult.Token);
                await Navigation.PushAsync(new SelectorPage());
                // Called on App.MasterNavigation after SelectorPage has been pushed.
                Helpers.Extensions.ShiftToLeaf(App.MasterNavigation);

            }
            else
            {
                // Any result where Success is false gets the same "wrong username or password"
                // message.
                ThePopupWrapper.ShowSimplePopup(
                    ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Login Fallito",
                    "Username o password errati.",
                    "Ok",
                    new Command(() => {
                        EnableInteraction();
                    })
                );
            }

        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                _drawed = true;
                // All three controls get the page's first allocated width. Later size changes,
                // such as rotation, do not resize them.
                EntryUsername.WidthRequest = width;
                EntryPassword.WidthRequest = width;
                ButtonLogin.WidthRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }
        /// <summary>
        /// Returns true when a send is already running. Otherwise it disables the inputs, marks a
        /// send as started and returns false.
        /// </summary>
        private Boolean DisableInteraction()
        {
            if (_sending)
            {
                return true;
            }
            EntryUsername.IsEnabled = false;
            EntryPassword.IsEnabled = false;
            ButtonLogin.IsEnabled = false;
            _sending = true;
            return false;
        }
        private void EnableInteraction()
        {
            EntryUsername.IsEnabled = true;
            EntryPassword.IsEnabled = true;
            ButtonLogin.IsEnabled = true;
            _sending = false;
        }


    }
}
