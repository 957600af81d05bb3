/*
 * Tells a user who never reached the play threshold, once the draw has closed, that they were not
 * drawn; with the play button hidden, the page offers no further action, and its layout follows
 * the other result pages.
 */
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages.Fextr
{
	public partial class FextrChiusaNoSogliaPage : ContentPage
	{
        private FextrModel Fextr;
		bool _drawed;

        public FextrChiusaNoSogliaPage (FextrModel Fextr)
		{
			InitializeComponent();

            this.Fextr = Fextr;

            FextrLogo.IsVisible = false;
			Title.Text = "ESTRAZIONE\nFINALE";
			Message.Text = "Non sei stato estratto!\n\n";
			Message.Text += "Tenta nuovamente la fortuna in occasione del prossimo evento!";
            // Hiding Cta leaves OnPlayNow with no visible trigger on this page, though
            // OnSizeAllocated still sets its width.
            Cta.IsVisible = false;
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
                _drawed = true;
                Title.WidthRequest = width - 40;
                FextrLogo.WidthRequest = width;
                Cta.WidthRequest = width - 40;
            }
            base.OnSizeAllocated(width, height);
        }


    }
}
