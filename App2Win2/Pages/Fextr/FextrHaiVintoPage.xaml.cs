/*
 * Congratulates a user drawn in the closed final draw, showing the prize logo and saying they will
 * be contacted by phone, with the play button hidden.
 */
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages.Fextr
{
	public partial class FextrHaiVintoPage : ContentPage
	{
        private FextrModel Fextr;
		bool _drawed;

        public FextrHaiVintoPage (FextrModel Fextr)
		{
			InitializeComponent();

            this.Fextr = Fextr;

            FextrLogo.IsVisible = true;
            // The string becomes an ImageSource through Xamarin.Forms' implicit string conversion:
            // an absolute non-file URI is loaded from that URI, and anything else is treated as a
            // file name.
            FextrLogo.Source = Fextr.FextrLogo;
			Title.Text = "ESTRAZIONE\nFINALE";
			Message.Text = "HAI VINTO! Sei stato estratto!\n\n";
			Message.Text += "Complimenti, sarai contattato telefonicamente per i dettagli.";
            Cta.IsVisible = false;
        }

        async void OnPlayNow(Object sender, EventArgs args)
        {
            await Navigation.PushAsync(new QrCodeScanner());
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                _drawed = true;
                Title.WidthRequest = width - 40;
                // The logo spans the full width, while title and button are 40 narrower.
                FextrLogo.WidthRequest = width;
                Cta.WidthRequest = width - 40;
            }
            base.OnSizeAllocated(width, height);
        }


    }
}
