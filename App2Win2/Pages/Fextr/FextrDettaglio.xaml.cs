/*
 * Shows a final-draw prize's title and logo and, on the call-to-action, routes the user to one of
 * five result pages, each given the same model. The constructor picks a jackpot display or the
 * prize's own title with the caller's logo; OnCtaClick reads the closed, accessed and extracted
 * flags to choose the page.
 */
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages.Fextr
{
	public partial class FextrDettaglio : ContentPage
	{
        private FextrModel Fextr;

        public FextrDettaglio (FextrModel Fextr, ImageSource Logo)
		{
			InitializeComponent();

            this.Fextr = Fextr;

            // The comparison is case-sensitive, so only the exact lowercase "jackpot" selects this
            // branch; a null prize type throws here.
            if (Fextr.FextrPrizeType.Equals("jackpot"))
            {
                // "0.##" drops trailing zeros: 1200 shows as 1200 and 12.345 as 12.35, using the
                // current culture's decimal separator.
                FextrTitle.Text = "JACKPOT (" + Fextr.FextrJackpot.ToString("0.##") + "€)";
				FextrLogo.Source = Constants.JACKPOT_IMAGE;
            }
            else
            {
                FextrTitle.Text = Fextr.FextrTitle;
                FextrLogo.Source = Logo;
            }
        }

        private async void LoadLogo()
        {
            Uri logoUri;
            // On failure logoUri stays null and that null reaches ImageSource.FromUri.
            Uri.TryCreate(Fextr.FextrLogo, UriKind.Absolute, out logoUri);

            Task<ImageSource> source = Task<ImageSource>.Factory.StartNew(() =>
            {
                return ImageSource.FromUri(logoUri);
            });

            FextrLogo.Source = await source;
        }

        private async void OnCtaClick(Object sender, EventArgs args)
        {
            // Closed draws branch on access, then extraction; open draws check only access, so
            // IsUserExtracted is ignored while open. Example: closed, accessed, not extracted
            // leads to FextrHaiPersoPage.
            if (Fextr.IsFextrClosed)
            {
                if (Fextr.IsUserAccessed)
                {
                    if (Fextr.IsUserExtracted)
                    {
                        await Navigation.PushAsync(new FextrHaiVintoPage(Fextr));
                    }
                    else
                    {
                        await Navigation.PushAsync(new FextrHaiPersoPage(Fextr));
                    }
                }
                else
                {
                    await Navigation.PushAsync(new FextrChiusaNoSogliaPage(Fextr));
                }
            }

            else if (Fextr.IsUserAccessed)
            {
                await Navigation.PushAsync(new FextrApertaSiSogliaPage(Fextr));
            }
            else
            {
                await Navigation.PushAsync(new FextrApertaNoSogliaPage(Fextr));
            }
        }


    }
}
