/*
 * Tells a user below the play threshold, while the event is open, how many plays in the mall's
 * shops the final draw needs, and offers a button that opens the QR scanner; widths are fixed on
 * the first size allocation.
 */
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages.Fextr
{
	public partial class FextrApertaNoSogliaPage : ContentPage
	{
        private FextrModel Fextr;
		bool _drawed;

        public FextrApertaNoSogliaPage (FextrModel Fextr)
		{
			InitializeComponent();

            this.Fextr = Fextr;

            FextrLogo.IsVisible = false;
			Title.Text = "ESTRAZIONE\nFINALE";
			Message.Text = "Per partecipare all'estrazione devi giocare nei negozi del centro commerciale almeno";
            // Any threshold of 1 or less, including 0, reads "una volta"; a threshold of 3 gives
            // "...almeno 3 volte!".
            if (Fextr.FextrThreshold <= 1)
                Message.Text += " una volta";
            else
                Message.Text += " " + Fextr.FextrThreshold + " volte";
            Message.Text += "!";
			Cta.Text = "GIOCA";
		}

        async void OnPlayNow(Object sender, EventArgs args)
        {
            await Navigation.PushAsync(new QrCodeScanner());
            Navigation.RemoveAllIntermediates();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                // Widths are set once, on the first allocation: with width 360, title and button
                // get 320, and later resizes leave them unchanged.
                _drawed = true;
                Title.WidthRequest = width - 40;
                FextrLogo.WidthRequest = width;
                Cta.WidthRequest = width - 40;
            }
            base.OnSizeAllocated(width, height);
        }


    }
}
