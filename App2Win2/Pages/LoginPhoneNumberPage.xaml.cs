/*
 * Logs in by phone number: the number goes to App.RestHelper.AskRegistrationCode, and the reply
 * decides the path. A shopper has a token stored and goes to SelectorPage. A customer has the
 * number and validation code stored and goes on to LoginValidatePage. The _sending flag and the
 * disabled button and entry block a second submit until a popup's Ok or a success calls
 * EnableInteraction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;
using App2Win_2.PagesShopper;
using Plugin.Connectivity;

namespace App2Win_2.Pages
{
    public partial class LoginPhoneNumberPage : ContentPage
    {
        bool _drawed;
        bool _sending;

        public LoginPhoneNumberPage()
        {
            InitializeComponent();

            // The keyboard's return key submits the number through the same handler.
            entryPhoneNumber.Completed += OnPhoneNumber;

            terms.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(() => OnLabelClicked())
            });
        }

        void OnLabelClicked()
        {
            // Uses App.MasterNavigation rather than this page's own Navigation.
            App.MasterNavigation.PushAsync(new Privacy());
        }

        async void OnPhoneNumber(object sender, EventArgs args)
        {
            // Returns early when a request is already running; otherwise the controls are now
            // locked.
            if (DisableInteraction())
                return; // controlli già partiti, evitiamo di farne partire altri

            // check internet
            if(!CrossConnectivity.Current.IsConnected)
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Connessione assente", "Controlla la tua connessione internet e riprova.", "Ok",
                    new Command(() => {
                        EnableInteraction();
                        return;
                    })
                );
                return;
            }

            // The raw entry value is sent and stored as is, with no trimming or format check here.
            string PhoneNumber = entryPhoneNumber.GetInputValue();

            AskRegistrationCodeApiResult res = await App.RestHelper.AskRegistrationCode(PhoneNumber);

            if (res.Success)
            {
                // The shopper flag is saved and the menu refreshed before any navigation, so the
                // menu reflects the role the reply reported.
                A2WSettings.SetIsShopper(res.IsShopper);

                App.MenuPage.Refresh();

                // The controls are re-enabled before the push, so the page is usable again if the
                // user comes back to it.
                EnableInteraction();

                if (res.IsShopper)
                {
                    A2WSettings.ShopperSetToken(res.Token);

                    await Navigation.PushAsync(new SelectorPage());

                    // rimuovo la pagina di registrazione di prima
                    App.MasterNavigation.ShiftToLeaf();
                }
                else
                {
                    // The number and validation code are stored together before LoginValidatePage
                    // opens.
                    A2WSettings.CustomerPreregisterDevice(PhoneNumber, res.ValidationCode);

                    await Navigation.PushAsync(new LoginValidatePage());
                }
            }
            else
            {
                // On a refused request the controls stay locked until the user taps Ok.
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Errore", "Ricontrolla il numero inserito e riprova.", "Ok",
                    new Command(() => {
                        EnableInteraction();
                        return;
                    })
                );
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if(!_drawed)
            {
                _drawed = true;

                buttonSendPhone.WidthRequest = width;
                entryPhoneNumber.WidthRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }

        /// <summary>
        /// Returns true when a send is already running. Otherwise it locks the button and entry,
        /// marks _sending, and returns false so the caller goes ahead.
        /// </summary>
        private bool DisableInteraction()
        {
            if (_sending)
            {
                return true;
            }

            buttonSendPhone.IsEnabled = false;
            entryPhoneNumber.IsEnabled = false;
            _sending = true;

            return false;
        }

        private void EnableInteraction()
        {
            buttonSendPhone.IsEnabled = true;
            entryPhoneNumber.IsEnabled = true;
            _sending = false;

            return;
        }
    }
}
