/*
 * Shows a camera QR scanner below an instruction label and, on a decoded result, stops scanning,
 * logs the text and replaces itself on the navigation stack with AfterQrScan carrying that text.
 * The scanner view and overlay are created once in the constructor and then placed by a layout
 * method; scanning is tied to visibility, switched on in OnAppearing and off in OnDisappearing.
 */
using System;

using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms.Xaml;


using App2Win_2.Interfaces;
using App2Win_2.CustomControls;

namespace App2Win_2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class QrCodeScanner : ContentPage
    {

        private ZXingScannerView zxing;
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
            // Zxing_OnScanResult handles each result and moves its work onto the UI thread before
            // touching views or navigation.
            zxing.OnScanResult += Zxing_OnScanResult;

            overlay = new ZXingDefaultOverlay
            {
                TopText = "Hold your phone up to the barcode",
                BottomText = "Scanning will happen automatically",
                ShowFlashButton = zxing.HasTorch,
                AutomationId = "zxingDefaultOverlay",
            };
            // Each tap inverts IsTorchOn, so the same button turns the torch on and off; the
            // button is shown only if HasTorch was true at construction.
            overlay.FlashButtonClicked += (Button sender, EventArgs e) =>
           {
               zxing.IsTorchOn = !zxing.IsTorchOn;
           };

            initRelative();
        }


        /// <summary>
        /// Places the label and scanner with parent-relative constraints. For a 400 by 800 parent,
        /// the label sits at x 60, y 20, 280 wide and 50 high, and the scanner at x 40, 320 wide
        /// and 480 high, starting 30 below the label's bottom edge.
        /// </summary>
        void initRelative()
        {

            var root = new PopupLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var labelTop = new AtwLabel()
            {
                Text = "Punta il QR Code presente nel Totem e scopri se hai vinto",
                HorizontalTextAlignment = TextAlignment.Center,
                FontFace = "BariolRegular",
                FontSize = 16

            };

            root.Children.Add(labelTop,
              Constraint.RelativeToParent((parent) =>
              {
                  return parent.Width * .15;
              }),
                  Constraint.RelativeToParent((parent) =>
                  {
                      return 20;
                  }),
                   Constraint.RelativeToParent((parent) =>
                   {
                       return parent.Width * .7;
                   }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return 50;
                    })
             );

            root.Children.Add(zxing, Constraint.RelativeToParent((parent) =>
            {
                return parent.Width * .1;
            }),
                  Constraint.RelativeToView(labelTop, (parent, label) =>
                  {
                      return label.Height + label.Y + 30;
                  }),
                   Constraint.RelativeToParent((parent) =>
                   {
                       return parent.Width * .8;
                   }),
                    Constraint.RelativeToParent((parent) =>
                    {
                        return parent.Height * .6;
                    })
             );

            Content = root;
        }

        /// <summary>
        /// Stacks the scanner and overlay in one grid cell; the overlay is added second, so it is
        /// drawn over the camera preview.
        /// </summary>
        void initGrid()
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
            zxing.IsScanning = true;
            zxing.IsAnalyzing = true;
        }
        /// <summary>
        /// Stops the camera whenever the page is covered or popped, so it runs only while the page
        /// is visible.
        /// </summary>
        protected override void OnDisappearing()
        {
            zxing.IsScanning = false;
            zxing.IsAnalyzing = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// Turns analysis and scanning off before navigating, so later frames do not produce
        /// further results and push extra AfterQrScan pages.
        /// </summary>
        void Zxing_OnScanResult(ZXing.Result result)
        {
            Device.BeginInvokeOnMainThread(() =>
            {

                zxing.IsAnalyzing = false;
                zxing.IsScanning = false;
                logger.Info("QrCode text=" + result.Text);
                ChangePage(result.Text);

            });
        }

        /// <summary>
        /// Pushes the result page first and then removes the scanner, so going back from
        /// AfterQrScan does not return to the camera; on iOS the removal happens only when
        /// this.Navigation.Equals(this) holds.
        /// </summary>
        private void ChangePage(string Text)
        {

            Navigation.PushAsync(new AfterQrScan(Text));
            if (Device.OS == TargetPlatform.iOS)
            {
                if (this.Navigation.Equals(this))
                {
                    Navigation.RemovePage(this);
                }
            }
            else
            {
                Navigation.RemovePage(this);
            }
        }
    }
}
