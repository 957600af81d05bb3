/*
 * Explains the final-draw status after a lost play, using the coupon built from the last stored
 * extraction. The constructor picks one of two states: qualified (IsFextrGained set or no plays
 * missing) or still short of plays. It sets the message and the Cta label for that state, and
 * OnPlayNow repeats the same test to navigate accordingly. OnSizeAllocated sizes the title, logo
 * and button once, from the first width it gets.
 */
using App2Win_2.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.CustomControls;

namespace App2Win_2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HaiPersoCta : ContentPage
    {

        /// <summary>
        /// Set on the first OnSizeAllocated call so the width requests are applied only once; later
        /// size changes keep them.
        /// </summary>
        bool _drawed = false;



        //===============================================================================================
        //== COUPON  =====================================================================================
        //===============================================================================================

        Models.CouponModel Coupon;


        public HaiPersoCta()
        {
            InitializeComponent();

            Coupon = Models.CouponModel.FromExtraction(A2WSettings.GetLastExtraction());

            FextrLogo.IsVisible = false;

            Title.Text              = "ESTRAZIONE\nFINALE";

            // A zero or negative FextrMissingPlay counts as qualified even when IsFextrGained is
            // false.
            if (Coupon.IsFextrGained || Coupon.FextrMissingPlay <= 0)
            {
                Message.Text        = "Hai guadagnato punti per accedere all'estrazione finale, ";
                Message.Text       += "continua a giocare per aumentare le probabilità di essere estratto!\n\n";

                //REGISTRAZIONE
                if (!A2WSettings.IsProfileCompleted())
                {
                    // Appended after the qualified text, so the profile prompt ends the message.
                    Message.Text    += "Completa il tuo profilo per validare l'iscrizione all'estrazione finale.";
                    Cta.Text        = "COMPLETA PROFILO";
                }
                else
                {
                    Cta.Text        = "OK";
                }
            }
            else
            {
                Message.Text = "Tenta la fortuna ";

                // Example: 1 gives "un'altra volta", and 3 gives "altre 3 volte".
                if (Coupon.FextrMissingPlay == 1)
                    Message.Text += "un'altra volta ";
                else
                    Message.Text += "altre " + Coupon.FextrMissingPlay + " volte ";

                Message.Text += "per poter partecipare all'estrazione finale!\n\n";
                Message.Text += "Ricorda: puoi giocare entro la data di fine evento: " + Coupon.EventCloseDate + ".";
                Cta.Text = "GIOCA";
            }
        }







        //== NAVIGATION =======================================================
        async void OnPlayNow(object sender, System.EventArgs args)
        {
            // The same test as the constructor's, so the button does what its text says.
            if (Coupon.IsFextrGained || Coupon.FextrMissingPlay <= 0)
            {
                if (!A2WSettings.IsProfileCompleted())
                {
                    // After is null here, so no page is handed on. This page is then removed from
                    // the stack so that going back skips it.
                    await Navigation.PushAsync(new FillProfile() { After = null });
                    Navigation.RemovePage(this);
                }
                else
                {
                    await Navigation.PopToRootAsync();
                }
            }
            else
            {
                await Navigation.PushAsync(new QrCodeScanner());
                // Runs after the scanner has been pushed, so the scanner is the current page when
                // the intermediates are removed.
                Navigation.RemoveAllIntermediates();
            }
        }



        //== SIZECHANGE =======================================================
        protected override void OnSizeAllocated(double width, double height)
        {
            if (_drawed == false)
            {
                _drawed = true;

                // Example: a width of 360 gives the title and the button 320, leaving 20 on each
                // side.
                Title.WidthRequest      = width - 40;
                FextrLogo.WidthRequest  = width;
                Cta.WidthRequest        = width - 40;
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
