/*
 * Collects first name, last name and email, validates them, registers the person through
 * App.RestHelper.RegisterPerson, stores the data in A2WSettings and then navigates away. A tap on
 * save runs a fixed sequence: lock the controls, validate, check connectivity, send the request,
 * then either navigate or show an error popup. The _sending flag and the disabled controls are
 * shared state that stops a second tap from starting a parallel request. Every failure path
 * unlocks them only through the popup's Ok command, which calls EnableInteraction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using App2Win_2.Helpers;
using System.Net.Http;
using System.Threading.Tasks;
using App2Win_2.Interfaces;
using Plugin.Connectivity;

namespace App2Win_2.Pages
{
	public partial class FillProfile : ContentPage
	{
        public string BirthDateValue { get; private set; }

		public long StartTicks { get; private set;}
        /// <summary>
        /// When set, a successful registration pushes this page instead of popping back to the
        /// navigation root.
        /// </summary>
        public ContentPage After { get; set; }

        /// <summary>
        /// Starts true so the form counts as invalid until ValidateInput has run.
        /// </summary>
        bool inputNotValid = true;
        bool _sending;
        bool _drawed;

        string FirstName;
        string LastName;
        string Email;

		public FillProfile ()
		{
			InitializeComponent ();

            BirthDateValue = "";

			// The return key moves focus down the form: first name, then last name, then email.
			entryFirstName.Completed += (object s, System.EventArgs e) => {
				entryLastName.Focus();
			};
			entryLastName.Completed += (object s, System.EventArgs e) => {
				entryEmail.Focus();
			};
        }

        private string Pad(int day, int length)
        {
            return day.ToString("D" + length);
        }

        async void OnCompleteProfile(object sender, EventArgs args)
        {            
            // DisableInteraction returns true only when a request is already in flight. Otherwise
            // it locks the controls and sets _sending, so every later exit must lead to
            // EnableInteraction.
            if (DisableInteraction())
                return; // controlli già partiti, evitiamo di farne partire altri

            ValidateInput();

            if (inputNotValid)
            {
                Error_InputNotValid();
                return;
            }

            // CheckInternet shows its own popup, and that popup re-enables the controls, so
            // nothing more is needed here.
            if (!CheckInternet())
                return;

            RegisterPersonApiResult res = await MakeTheRequest(FirstName, LastName, BirthDateValue, Email);

            // A null result is handled the same way as a refused registration.
            if (res == null)
            {
                Error_CheckDataAndRetry();
                return;
            }

            if (res.Success)
            {
                Success_GoOn(FirstName, LastName, BirthDateValue, Email);
            }
            else
            {
                Error_CheckDataAndRetry();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Widths are set only on the first layout pass, so later size changes keep the first
            // width.
            if(!_drawed)
            {
                _drawed = true;

                entryFirstName.WidthRequest = width;
                entryLastName.WidthRequest = width;
                button.WidthRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }

        private bool DisableInteraction()
        {
            if (_sending)
            {
                return true;
            }

            entryFirstName.IsEnabled = false;
            entryLastName.IsEnabled = false;
            button.IsEnabled = false;
            _sending = true;

            return false;
        }

        private void EnableInteraction()
        {
            entryFirstName.IsEnabled = true;
            entryLastName.IsEnabled = true;
            button.IsEnabled = true;
            _sending = false;

            return;
        }

        /// <summary>
        /// Reads and trims the three entries into the fields. Each name needs at least three
        /// characters after trimming, so "Al" fails and "Ann" passes, and the email must pass
        /// A2WUtils.EmailIsValid. A null from GetInputValue makes Trim throw, which is caught and
        /// counted as invalid input.
        /// </summary>
        void ValidateInput()        
        {
            try
            {
                FirstName = entryFirstName.GetInputValue();
                FirstName = FirstName.Trim();

                LastName = entryLastName.GetInputValue();
                LastName = LastName.Trim();


                Email = entryEmail.GetInputValue();
                Email = Email.Trim();

                inputNotValid = 

                    string.IsNullOrEmpty(FirstName) || FirstName.Length <= 2 ||
                    string.IsNullOrEmpty(LastName) || LastName.Length <= 2 ||
                    !A2WUtils.EmailIsValid(Email);
            }
            catch(NullReferenceException e)
            {
                inputNotValid = true;
            }
        }

        bool CheckInternet()
        {
            if(!CrossConnectivity.Current.IsConnected)
            {
                ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Connessione assente", "Controlla la tua connessione internet e riprova.", "Ok",
                    new Command(() => {
                        EnableInteraction();
                        return;
                    })
                );

                return false;
            }

            return true;
        }

        async Task<RegisterPersonApiResult> MakeTheRequest
            (string FirstName, string LastName, string BirthDateValue, string Email)
        {
            return await App.RestHelper.RegisterPerson
                (FirstName, LastName, BirthDateValue, Email);
        }

        async void Success_GoOn(string FirstName, string LastName, string BirthDateValue, string Email)
        {
            // Settings are written before any navigation, so the data is stored even if the page
            // change fails.
            A2WSettings.RegisterPerson
                (FirstName, LastName, BirthDateValue, Email);

            if(After == null)
                await this.Navigation.PopToRootAsync();
            else
            {
                await Navigation.PushAsync(this.After);

                this.Navigation.RemoveAllIntermediates();
            }
        }

        void Error_CheckDataAndRetry()
        {
            // The controls stay disabled until the user taps Ok, whose command calls
            // EnableInteraction.
            ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                "Errore", "Ricontrolla i dati inseriti e riprova.", "Ok",
                new Command(() => {
                    EnableInteraction();
                    return;
                })
            );
        }

        void Error_InputNotValid()
        {
            ThePopupWrapper.ShowSimplePopup(ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                "Dati non validi", "Inserisci i dati richiesti e clicca su SALVA.", "Ok",
                new Command(() => {
                    EnableInteraction();
                    return;
                })
            );
        }
	}
}
