/*
 * Tells a user who has reached the threshold, while the event is open, that they are in the final
 * draw held when the event ends, and urges more plays through a button that opens the QR scanner;
 * the layout code matches the below-threshold page.
 */
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages.Fextr
{
	public partial class FextrApertaSiSogliaPage : ContentPage
	{
        private FextrModel Fextr;
		bool _drawed;

        public FextrApertaSiSogliaPage (FextrModel Fextr)
		{
			InitializeComponent();

            this.Fextr = Fextr;

            FextrLogo.IsVisible = false;
			Title.Text = "ESTRAZIONE\nFINALE";
            Message.Text = "Hai guadagnato l'accesso all'estrazione, che avverrà al termine dell'evento (" + Fextr.EventEndDate + ").\n\n";
			Message.Text += "Continua a giocare per aumentare le probabilità di essere estratto!";
			Cta.Text = "GIOCA";
		}

        async void OnPlayNow(Object sender, EventArgs args)
        {
            // RemoveAllIntermediates is called only after the push completes, so it runs with the
            // scanner already on the navigation stack.
            await Navigation.PushAsync(new QrCodeScanner());
            Navigation.RemoveAllIntermediates();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                _drawed = true;
                Title.WidthRequest = width - 40;
                FextrLogo.WidthRequest = width;
                Cta.WidthRequest = width - 40;
            }
            base.OnSizeAllocated(width, height);
        }


    }
}
