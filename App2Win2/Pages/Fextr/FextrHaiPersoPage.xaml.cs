/*
 * Tells a user who qualified for the closed draw that they were not drawn, with the play button
 * hidden; its text matches the closed below-threshold page and its layout matches the other result
 * pages.
 */
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages.Fextr
{
	public partial class FextrHaiPersoPage : ContentPage
	{
        private FextrModel Fextr;
		bool _drawed;

        public FextrHaiPersoPage (FextrModel Fextr)
		{
			InitializeComponent();

            this.Fextr = Fextr;

            FextrLogo.IsVisible = false;
			Title.Text = "ESTRAZIONE\nFINALE";
			Message.Text = "Non sei stato estratto!\n\n";
			Message.Text += "Tenta nuovamente la fortuna in occasione del prossimo evento!";
            // With Cta hidden, OnPlayNow has no visible trigger on this page.
            Cta.IsVisible = false;
		}

        async void OnPlayNow(Object sender, EventArgs args)
        {
            // Unlike the open-event pages, no RemoveAllIntermediates call follows the push here.
            await Navigation.PushAsync(new QrCodeScanner());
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
