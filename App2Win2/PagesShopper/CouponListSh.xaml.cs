/*
 * Loads the coupons extracted today from the REST helper and shows them in CouponView through an
 * observable collection bound once in the constructor. Loading starts from the constructor and is
 * not awaited. Each coupon gets an open or closed giftbox icon and a text colour by whether it has
 * been erogated. The header label is then set by whether any coupons came back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using App2Win_2.Helpers;
using App2Win_2.Models;
using Plugin.Connectivity;

namespace App2Win_2.PagesShopper
{
    public partial class CouponListSh : ContentPage
    {
        // collection of items
        ObservableCollection<CouponListItemModel> Coupons = new ObservableCollection<CouponListItemModel>();

        // constructor
        public CouponListSh()
        {
            InitializeComponent();
            CouponView.ItemsSource = Coupons;
            LoadList();
        }

        private ExtractionListApiResult ApiResult = null;
        private async void LoadList()
        {
            // Controllo se connessione disponibile
            if (!CrossConnectivity.Current.IsConnected)
            {
                return;
            }

            // When there is no connection the method has already returned, so the list and header
            // keep what they showed before.
            ApiResult = await App.RestHelper.ShopperGetExtractions();

            if (ApiResult.Success)
            {
                // Clearing before refilling keeps a repeated load from showing duplicates. On a
                // failed result the old items stay.
                Coupons.Clear();

                // Items are added in the reverse of the API order. For example, extractions A, B,
                // C show as C, B, A.
                ApiResult.Extractions.Reverse().ForEach(Extraction => {

                    ImageSource imgsrc;
                    string textcolor;
                    if (Extraction.IsErogated)
                    {
                        imgsrc = ImageSource.FromFile("giftbox_open.png");
                        textcolor = "#BBBBBB";
                    }
                    else
                    {
                        imgsrc = ImageSource.FromFile("giftbox_closed.png");
                        textcolor = Constants.COLOR_PRIMARY;
                    }

                    Coupons.Add(new CouponListItemModel
                    {
                        Original = Extraction,
                        Text = Extraction.CouponCode,
                        TextColor = textcolor,
                        Detail = "Estratto alle " + Extraction.ExtractionTime + ", Valore €" + Extraction.DiscountValue,
                        DetailColor = "#AAAAAA",
                        Image = imgsrc
                    });
                });

                // The header depends only on the item count, so an empty but successful result
                // shows the "none today" text.
                if (ApiResult.Extractions.Count() > 0)
                {
                    HeaderLabel.Text = "Coupon spesa ritirati oggi.";
                }
                else
                {
                    HeaderLabel.Text = "Nessun coupon registrato oggi.";
                }

            }
        }

    }
}
