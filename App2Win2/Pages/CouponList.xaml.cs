/*
 * Shows the won coupon codes as a tappable list and opens a discount page for a coupon that has
 * not been erogated. The constructor binds the Coupons collection to CouponView and starts
 * LoadList, which fills that collection from the result of App.RestHelper.GetWonExtractions and
 * sets the header text. OnItemTapped reads the CouponModel kept on each row. A profile check then
 * decides whether the discount page is pushed directly or handed to FillProfile.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CouponList : ContentPage
    {
        ExtractionListApiResult ApiResult = null;
        /// <summary>
        /// Bound once as the list's ItemsSource, so LoadList edits it in place rather than
        /// replacing it, and the view follows through the collection's change notifications.
        /// </summary>
        ObservableCollection<CouponListItemModel> Coupons = new ObservableCollection<CouponListItemModel>();

		public CouponList()
		{
			InitializeComponent();

            CouponView.ItemsSource = Coupons;
            CouponView.ItemTapped += OnItemTapped;

            // LoadList is async void, so the constructor returns before the list is filled and
            // rows appear only when the request completes.
            LoadList();
        }


        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            var Item = e.Item as CouponListItemModel;
            CouponModel Coupon = Item.Original;
            // Clears the selection so the tapped row does not stay highlighted.
            CouponView.SelectedItem = null;

            // Coupons with IsErogated set, which are drawn with the open giftbox, ignore taps.
            if (Coupon.IsErogated)
                return;

            //registrazione
            if (!A2WSettings.IsProfileCompleted())
            {
                // The discount page is built now and passed as After to FillProfile instead of
                // being pushed itself.
                await Navigation.PushAsync(new FillProfile() { After = new ShowDiscount(Coupon) });
            }
            else
            {
                await Navigation.PushAsync(new ShowDiscount(Coupon));
            }
        }


        async void LoadList()
        {
            //INFO PAGE
            if (!A2WSettings.IsCustomerRegistered())
            {
                HeaderLabel.Text = "Oggi non hai ancora vinto nessun codice. Continua a giocare!";
                // Unregistered customers get only the header text, and no request is made.
                return;
            }

            //NO NETWORK
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return;


            //LOAD LIST -------------------------------------------------------
            ApiResult = await App.RestHelper.GetWonExtractions();


            // On a failed result the list and the header keep whatever they already showed.
            if (ApiResult.Success)
            {
                // Cleared first so that a reload does not append duplicate rows.
                Coupons.Clear();

                // Rows are added in the reverse of the order in which the API returned the
                // extractions.
                ApiResult.Extractions.Reverse().ForEach(Extraction =>
                {
                    //SET BANNER STATUS - ICON
                    ImageSource bannerIcon;
                    string bannerColor;

                    if (Extraction.IsErogated)
                    {
                        bannerIcon  = ImageSource.FromFile("giftbox_open.png");       //box aperta
                        bannerColor = "#BBBBBB";
                    }
                    else
                    {
                        bannerIcon  = ImageSource.FromFile("giftbox_closed.png");     //box chiusa
                        bannerColor = Constants.COLOR_PRIMARY;
                    }


                    //SET BANNER STATUS - DESCRIPTION
                    string detailText;

                    // Example: time 15:00 at mall M gives "Estratto alle 15:00 presso M".
                    // Otherwise the shop name S is inserted, giving "presso S, M".
                    if (Extraction.IsShopZero)
                    {
                        //Estratto alle ore 15:00 presso Centro Commerciale
                        detailText = "Estratto alle " + Extraction.ExtractionTime + " presso " + Extraction.MallName;
                    }
                    else
                    {
                        //Estratto alle ore 15:00 presso Negozio, Centro Commerciale
                        detailText = "Estratto alle " + Extraction.ExtractionTime + " presso " + Extraction.ShopName + ", " + Extraction.MallName;
                    }


                    //GENERATE ITEM
                    Coupons.Add(new CouponListItemModel
                    {
                        Original    = Extraction,
                        Text        = Extraction.CouponCode ,
                        TextColor   = bannerColor,
                        Detail      = detailText,
                        DetailColor = "#AAAAAA",
                        Image       = bannerIcon
                    });
                });


                // The header is chosen from the API result, not from the rows, so an empty result
                // gets the keep-playing text.
                if (ApiResult.Extractions.Count() > 0)
                    HeaderLabel.Text = "Ricorda: i codici vincenti sono validi solo per la giornata odierna.";
                else
                    HeaderLabel.Text = "Oggi non hai ancora vinto nessun codice. Continua a giocare!";
            }
        }
    }
}
