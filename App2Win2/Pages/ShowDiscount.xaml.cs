/*
 * Shows a shop voucher won in an extraction: its value, a QR code loaded from a URL, the code on a
 * button and a same-day validity note. A null coupon falls back to one rebuilt from the last
 * stored extraction, kept in the publicly read-only Coupon property.
 */
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Models;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages
{
	public partial class ShowDiscount : ContentPage
	{
		bool _drawed;

        public CouponModel Coupon { get; private set; }

		public ShowDiscount (CouponModel Coupon)
		{
			InitializeComponent();

            if (Coupon == null)
            {
                // The parameter is reassigned, so the fallback is what the property and labels
                // receive; if it is also null, the labels keep their XAML values.
                Coupon = CouponModel.FromExtraction(A2WSettings.GetLastExtraction());
            }
            this.Coupon = Coupon;

            if (Coupon != null)
            {
                DiscountValue.Text = "Buono Spesa di " + Coupon.DiscountValue + " €";

                // new Uri throws if QrCodeUrl is null or not an absolute URI, and that exception
                // escapes the constructor.
                QrCodeImage.Source = ImageSource.FromUri(new Uri(Coupon.QrCodeUrl));

                ButtonNoAction.Text = Coupon.CouponCode;

                if (Coupon.IsShopZero)
                {
                    ValidityText.Text = "Attenzione: il buono è spendibile solo oggi (" + Coupon.ExtractionDate + ") " +
                        "all'interno di qualsiasi negozio del centro commerciale " + Coupon.MallName;
                }
                else
                {
                    ValidityText.Text = "Attenzione: il buono è spendibile solo oggi (" + Coupon.ExtractionDate + ") " +
                        "all'interno del negozio " + Coupon.ShopName + " del centro commerciale " + Coupon.MallName;
                }
            }
		}

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed) {
                _drawed = true;
                ButtonNoAction.WidthRequest = width;
            }
            base.OnSizeAllocated(width, height);
        }
    }
}
