/*
 * Shows the result of checking one coupon code, from a ShopperConsumeCouponApiResult passed in.
 * The title and the long text are each chosen by an if/else chain over the result's flags, tested
 * in a fixed order. Only the first matching flag counts.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;
using System.Net.Http;
using App2Win_2.CustomControls;
using Plugin.Connectivity;
using Newtonsoft.Json;
using App2Win_2.Models;
using Acr.Settings;

namespace App2Win_2.PagesShopper
{
    public partial class CouponResultPage : ContentPage
    {
        ShopperConsumeCouponApiResult res;
        public CouponResultPage(ShopperConsumeCouponApiResult res)
        {

            InitializeComponent();

            // Every label is filled here from the passed result, so the page shows one fixed
            // outcome and never refreshes it.
            this.res = res;
            ErogationCode.Text = res.ErogationCode;
            // Erogated is tested before plain valid. A code with IsValid and IsErogated both true
            // gets "already used", never "valid".
            if (res.IsValid && res.IsErogated)
            {
                PageTitle.Text = "Codice già Utilizzato";
            }
            else if (res.IsValid)
            {
                PageTitle.Text = "Codice Valido";
            }
            else if (res.IsExpired)
            {
                PageTitle.Text = "Codice scaduto";
            }
            else if (res.IsValidElsewhere)
            {
                PageTitle.Text = "Codice non valido per questo negozio";
            }
            else if (res.IsUserNotFilled)
            {
                PageTitle.Text = "Profilo cliente non compilato";
            }
            else
            {
                // Reached only when IsValid, IsExpired, IsValidElsewhere and IsUserNotFilled are
                // all false.
                PageTitle.Text = "Codice non valido";
            }

            if (res.IsValid)
            {
                // For valid codes the text is built in up to three parts: extraction time and
                // shop, then the erogation time if used, then the discount value.
                LongText.Text = "Estratto alle ore " + res.ExtractedAt + " nel negozio " + res.ExtractedIn;
                if (res.IsErogated)
                {
                    LongText.Text = LongText.Text + "\nRegistrato alle ore " + res.ErogatedAt;
                }
                LongText.Text = LongText.Text + "\nSconto del valore di € " + res.DiscountValue;
            }
            else if (res.IsExpired)
            {
                LongText.Text = "Il presente codice non è stato estratto in data odierna, per cui è scaduto";
            }
            else if (res.IsValidElsewhere)
            {
                // Unlike the valid case, this branch shows no discount value and no erogation
                // time.
                LongText.Text = "Estratto alle ore " + res.ExtractedAt + " nel negozio " + res.ExtractedIn;
            }
            else if (res.IsUserNotFilled)
            {
                LongText.Text = "Affinché il codice sia valido e lo sconto erogabile, è necessario che il cliente compili il proprio profilo utilizzando la app.";
            }
            else
            {
                LongText.Text = "Codice non riconosciuto in questo centro commerciale.";
            }
        }
    }
}
