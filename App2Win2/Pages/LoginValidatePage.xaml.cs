/*
 * Validates this device with a registration code typed into the entry, or asks the server to send
 * a new code for the stored phone number. Both handlers share the _sending flag through
 * DisableInteraction and EnableInteraction, so only one request runs at a time, and the Ok command
 * of each popup clears the flag again. A successful registration stores the code, refreshes the
 * side menu and leaves HomePage as the base of the navigation stack.
 */
#region

using System;
using System.Collections.Generic;
using App2Win_2.Helpers;
using Plugin.Connectivity;
using Xamarin.Forms;

#endregion

namespace App2Win_2.Pages
{
    public partial class LoginValidatePage : ContentPage
    {
        /// <summary>
        /// Set on the first size allocation so the widths are applied once; later resizes keep the
        /// first widths.
        /// </summary>
        private bool _drawed;

        /// <summary>
        /// True while a request or its result popup is pending; it blocks both the entry and the
        /// new-code tap.
        /// </summary>
        private bool _sending;

        public LoginValidatePage()
        {
            InitializeComponent();
            entryRegistrationCode.Completed += OnRegistrationCode;
            // DisableInteraction never disables this label, so the _sending check at the start of
            // OnRequestNewCode is what stops repeated taps.
            RequestNewCode.GestureRecognizers.Add(new TapGestureRecognizer {Command = new Command(() => { OnRequestNewCode(); })});
        }

        private async void OnRequestNewCode()
        {
            if (DisableInteraction())
            {
                return;
            }


            if (!CrossConnectivity.Current.IsConnected)
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR), "Connessione assente", "Controlla la tua connessione internet e riprova.", "Ok", new Command(() => EnableInteraction()));
            }
            else
            {
                string phoneNumber = Helpers.A2WSettings.GetPhone();
                var risultato = await App.RestHelper.AskRegistrationCode(phoneNumber);
                if (risultato.Success)
                {
                    // Stores the phone and the validation code returned by the server;
                    // OnRegistrationCode later reads that code back through GetValidationCode.
                    Helpers.A2WSettings.CustomerPreregisterDevice(phoneNumber, risultato.ValidationCode);
                    ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_CHECK), "Fatto", "Ti abbiamo inviato un nuovo codice di registrazione", "Ok", new Command(() => EnableInteraction()));
                }
                else
                {
                    ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR), "Errore", "C'è stato un problema, riprova tra qualche minuto.", "Ok", new Command(() => EnableInteraction()));
                }
            }
        }

        // Registration Code Validation

        async void OnRegistrationCode(object sender, EventArgs args)
        {
            if (DisableInteraction())
            {
                return;
            }

            if (!CrossConnectivity.Current.IsConnected)
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR), "Connessione assente", "Controlla la tua connessione internet e riprova.", "Ok", new Command(() => EnableInteraction()));
            }
            else
            {
                string RegistrationCode = entryRegistrationCode.GetInputValue();
                // Sends the stored phone, the validation code saved by an earlier code request,
                // and the typed code together.
                var risultato = await App.RestHelper.RegisterDevice(Helpers.A2WSettings.GetPhone(), Helpers.A2WSettings.GetValidationCode(), RegistrationCode);
                if (risultato.Success)
                {
                    Helpers.A2WSettings.CustomerRegisterDevice(Helpers.A2WSettings.GetPhone(), RegistrationCode);
                    Helpers.A2WSettings.SetUserFilled(risultato.IsUserFilled);
                    App.MenuPage.Refresh();
                    // HomePage is pushed before pruning so the stack is never empty. Pages are
                    // collected first and removed afterward, which keeps the removals out of the
                    // stack enumeration; for example, a stack of [start page, this page, HomePage]
                    // ends as [HomePage]. Interaction is not re-enabled here because this page
                    // leaves the stack.
                    await Navigation.PushAsync(new HomePage());
                    List<Page> toBeRemoved = new List<Page>();
                    Navigation.NavigationStack.ForEach(Page =>
                    {
                        if (!(Page is HomePage))
                        {
                            toBeRemoved.Add(Page);
                        }
                    });
                    toBeRemoved.ForEach(Page => Navigation.RemovePage(Page));
                }
                else
                {
                    ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR), "Il codice inserito non è corretto", "Inserisci il codice corretto oppure richiedi un nuovo codice.", "Ok", new Command(() => EnableInteraction()));
                }
            }
        }

        // Protected overrides

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                _drawed = true;
                buttonSendRegcode.WidthRequest = width;
                entryRegistrationCode.WidthRequest = width;
                RequestNewCode.WidthRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }

        // Private functions

        private bool DisableInteraction()
        {
            // Test-and-set guard: true tells the caller a request is already running and it must
            // return; false means this call has claimed the flag and disabled the inputs.
            if (_sending)
            {
                return true;
            }

            else
            {
                buttonSendRegcode.IsEnabled = false;
                entryRegistrationCode.IsEnabled = false;
                _sending = true;
                return false;
            }
        }

        private void EnableInteraction()
        {
            buttonSendRegcode.IsEnabled = true;
            entryRegistrationCode.IsEnabled = true;
            _sending = false;
        }
    }
}
