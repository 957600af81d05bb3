/*
 * Home screen that lays out the logo and three social links, and starts play by pushing
 * QrCodeScanner. Each link box shares one TapGestureRecognizer between its first two children, so
 * tapping either one opens the same target through the ISocial dependency service. Sizes are fixed
 * on the first layout pass only.
 */
using System;

using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;
using Xamarin.Forms;
using App2Win_2.Interfaces;
using App2Win_2.CustomControls;

namespace App2Win_2.Pages
{
    public partial class HomePage : ContentPage
    {
        IDebugLogger logger;
        bool _drawed;

        public HomePage()
        {
            InitializeComponent();

            // The returned IDeviceManager is not stored; only the lookup runs.
            DependencyService.Get<IDeviceManager>();
            logger = DependencyService.Get<IDebugLogger>();

            TapGestureRecognizer tapGestureRecognizerFb = new TapGestureRecognizer();
            tapGestureRecognizerFb.Tapped += (s, e) => {
                OpenFacebook();
            };
            // Both children get the same recognizer instance. The box must have at least two
            // children, or the indexer throws during construction.
            boxFacebook.Children[0].GestureRecognizers.Add(tapGestureRecognizerFb);
            boxFacebook.Children[1].GestureRecognizers.Add(tapGestureRecognizerFb);

            TapGestureRecognizer tapGestureRecognizerYou = new TapGestureRecognizer();
            tapGestureRecognizerYou.Tapped += (s, e) => {
                OpenYoutube();
            };
            boxYoutube.Children[0].GestureRecognizers.Add(tapGestureRecognizerYou);
            boxYoutube.Children[1].GestureRecognizers.Add(tapGestureRecognizerYou);

            TapGestureRecognizer tapGestureRecognizerWeb = new TapGestureRecognizer();
            tapGestureRecognizerWeb.Tapped += (s, e) => {
                OpenWebsite();
            };
            boxWebsite.Children[0].GestureRecognizers.Add(tapGestureRecognizerWeb);
            boxWebsite.Children[1].GestureRecognizers.Add(tapGestureRecognizerWeb);

            ImageHelper.SetLogo(this, Logo);
        }        

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Drops any "LogoReady" subscription this page holds with object as sender type, so no
            // message reaches it after it leaves the screen.
            MessagingCenter.Unsubscribe<object>(this, "LogoReady");
        }

        void OpenWebsite()
        {
            // The service is resolved on every tap rather than cached.
            DependencyService.Get<ISocial>().OpenWebsite();
        }

        void OpenYoutube()
        {
            DependencyService.Get<ISocial>().OpenYoutube();
        }

        void OpenFacebook()
        {
            DependencyService.Get<ISocial>().OpenFacebook();
        }

        async void OnPlayNow(object sender, EventArgs args)
        {
                await Navigation.PushAsync(new QrCodeScanner());
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                _drawed = true;

                Logo.WidthRequest = width;

                facebookIconImage.WidthRequest = 40;
                youtubeIconImage.WidthRequest = 40;
                websiteIconImage.WidthRequest = 40;

                // The bottom area takes three tenths of the page height: a height of 800 gives 800
                // / 10 * 3 = 240. The play button is 40 narrower than the page, so a width of 360
                // gives 320.
                BottomRelative.HeightRequest = height / 10 * 3;
                buttonPlayNow.WidthRequest = width - 40;
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
