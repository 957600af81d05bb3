/*
 * Shows a live camera scanner under a caption, and when a code is read it stops scanning, beeps
 * and sends at most the first eight characters to App.RestHelper.ShopperConsumeCoupon. On success
 * this page is replaced by a CouponResultPage. When there is no connection or the call fails, a
 * popup appears whose Ok command restarts scanning. The constructor creates the scanner view once,
 * and initRelative places it in a PopupLayout that also hosts the popups, so Content must stay
 * that PopupLayout. OnAppearing and OnDisappearing start and stop the camera as the page shows and
 * hides.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using ZXing;
using App2Win_2.Helpers;
using Plugin.Connectivity;
using App2Win_2.Interfaces;
using App2Win_2.CustomControls;
using static App2Win_2.CustomControls.AtwRoundedEntry;

namespace App2Win_2.PagesShopper
{
    public partial class QrCodeScanner : ContentPage
    {

        /// <summary>
        /// One instance shared by the layout, the lifecycle overrides and the scan handler, which
        /// all switch its IsScanning and IsAnalyzing flags.
        /// </summary>
        private ZXingScannerView zxing;
        /// <summary>
        /// Shows a flash button only when the scanner reports a torch; pressing it flips IsTorchOn.
        /// </summary>
        private ZXingDefaultOverlay overlay;
        private IDebugLogger logger;

        public QrCodeScanner()
        {
            InitializeComponent();

            logger = DependencyService.Get<IDebugLogger>();

            zxing = new ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
            };
            // The handler moves its work onto the main thread before touching the view, popups or
            // navigation.
            zxing.OnScanResult += Zxing_OnScanResult;

            overlay = new ZXingDefaultOverlay
            {
                TopText = "Hold your phone up to the barcode",
                BottomText = "Scanning will happen automatically",
                ShowFlashButton = zxing.HasTorch,
                AutomationId = "zxingDefaultOverlay",
            };
            overlay.FlashButtonClicked += (sender, e) =>
            {
                zxing.IsTorchOn = !zxing.IsTorchOn;
            };

            initRelative();

        }


        private void initRelative()
        {
            PopupLayout mainLayout = new PopupLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Label scanLabel = new AtwLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFace = "BariolRegular",
                Text = "Scansiona il QR Code del Cliente",
                TextColor = Color.Black,
            };

            // The caption covers the middle 70% of the width starting at 15%, sits 20 units from
            // the top and is 50 high; on a 400-wide page it runs from x=60 with width 280.
            mainLayout.Children.Add(scanLabel,
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Width * 0.15;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return 20;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Width * 0.7;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return 50;
                    })
                );

            // The scanner covers 80% of the width from 10% and is 60% of the page height; it
            // starts 30 units below the caption's bottom, so with the caption at y=20 and 50 high
            // it starts at y=100.
            mainLayout.Children.Add(zxing,
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Width * 0.1;
                    }),
                    Constraint.RelativeToView(scanLabel, (parent, label) =>
                    {
                        return label.Height + label.Y + 30;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Width * 0.8;
                    }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Height * 0.6;
                    })
                );

            // Both popup calls in the scan handler cast Content to PopupLayout, so replacing it
            // with another layout type makes those casts yield null.
            Content = mainLayout;

        }

        private void initGrid()
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.Children.Add(zxing);
            grid.Children.Add(overlay);
            Content = grid;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including a return to this page from a pushed page.
            zxing.IsScanning = true;
            zxing.IsAnalyzing = true;
        }

        protected override void OnDisappearing()
        {
            // Stops the camera before the base call so it is not left running under a pushed page.
            zxing.IsScanning = false;
            zxing.IsAnalyzing = false;
            base.OnDisappearing();
        }

        void Zxing_OnScanResult(Result result) => Device.BeginInvokeOnMainThread(async () =>
        {
            // Stop analysis until we navigate away so we don't keep processing more barcodes.
            zxing.IsAnalyzing = false;
            // Dismissing either error popup switches scanning back on, as OnAppearing does.
            zxing.IsScanning = false;
            Command resume = new Command(() => { zxing.IsScanning = true; zxing.IsAnalyzing = true; });
            // The sound service is resolved through DependencyService on each scan rather than
            // stored like the logger.
            DependencyService.Get<ISound>().PlayBeep();

            // The scanner is already stopped here, so no second code is read while the popup is
            // open.
            if (!CrossConnectivity.Current.IsConnected)
            {
                (Content as PopupLayout).ShowSimplePopup(
                    ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Connessione assente",
                    "Controlla la tua connessione internet e riprova.",
                    "Ok",
                    resume
                );

                return;
            }

            logger.Info("QrCode text=" + result.Text);

            string erogationCode = result.Text;
            // For example, "ABCDEFGHIJ" is sent as "ABCDEFGH"; texts of eight or fewer characters
            // are sent unchanged.
            if (erogationCode.Length > 8)
            {
                erogationCode = erogationCode.Substring(0, 8);
            }

            ShopperConsumeCouponApiResult shopperApiResult = await App.RestHelper.ShopperConsumeCoupon(erogationCode);
            if (shopperApiResult.Success)
            {
                // Removing this page after the push makes Back from the result page skip the
                // scanner.
                await Navigation.PushAsync(new CouponResultPage(shopperApiResult));
                Navigation.RemovePage(this);
            }
            else
            {
                (Content as PopupLayout).ShowSimplePopup(
                    ImageSource.FromFile(Constants.POPUP_IMAGE_ERROR),
                    "Errore sconosciuto",
                    "Riprova inserendo il codice manualmente.",
                    "Ok",
                    resume
                );
            }

        });

    }
}
