/*
 * Lets a shopper type a code and send it to App.RestHelper.ShopperConsumeCoupon. A good result
 * replaces this page with a CouponResultPage, and a bad one shows an error popup.
 * DisableInteraction and EnableInteraction share the _sending flag, which blocks a second send
 * while one is running. Only the Ok command of either popup clears that flag again, because on
 * success the page leaves the navigation stack. OnSizeAllocated stretches the entry and button to
 * the page width once.
 */
using System;

using Xamarin.Forms;
using App2Win_2.Helpers;
using App2Win_2.Interfaces;
using App2Win_2.CustomControls;
using static App2Win_2.CustomControls.AtwRoundedEntry;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace App2Win_2.PagesShopper
{
    public partial class ManualErogationCode : ContentPage
    {
        /// <summary>
        /// True from the start of a verification until an error popup is dismissed;
        /// DisableInteraction checks it to drop repeated taps.
        /// </summary>
        bool _sending = false;
        /// <summary>
        /// Set on the first size allocation so the width requests are applied once and not on later
        /// relayouts.
        /// </summary>
        bool _drawed = false;

        public ManualErogationCode()
        {
            InitializeComponent();
        }

        async void OnButtonVerify(object sender, EventArgs args)
        {

            // A true result means a request is already running, so the tap is ignored; a false
            // result has already locked both controls and set _sending.
            if (DisableInteraction())
            {
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                // The controls stay locked while this popup shows; its command is what unlocks
                // them.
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

            string erogationCode = EntryErogationCode.GetInputValue();

            ShopperConsumeCouponApiResult result = await App.RestHelper.ShopperConsumeCoupon(erogationCode);

            if (result.Success)
            {
                // Pushing and then removing this page means Back from the result page skips the
                // code entry screen.
                await Navigation.PushAsync(new CouponResultPage(result));
                Navigation.RemovePage(this);
            }
            else
            {
                ThePopupWrapper.ShowSimplePopup(
                    ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Errore sconosciuto",
                    "Riprova tra qualche istante.",
                    "Ok",
                    new Command(() =>
                    {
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

                EntryErogationCode.WidthRequest = width;
                ButtonVerify.WidthRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// Works as a test-and-set: it returns true without side effects if busy, otherwise it
        /// locks the UI and claims the flag.
        /// </summary>
        private bool DisableInteraction()
        {
            if (_sending)
            {
                return true;
            }
            EntryErogationCode.IsEnabled = false;
            ButtonVerify.IsEnabled = false;
            _sending = true;
            return false;
        }

        private void EnableInteraction()
        {
            EntryErogationCode.IsEnabled = true;
            ButtonVerify.IsEnabled = true;
            _sending = false;
        }
    }
}
