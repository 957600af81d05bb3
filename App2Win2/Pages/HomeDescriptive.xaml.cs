/*
 * Landing page with Facebook, YouTube and website links and a play button that leads to the
 * phone-number login. The constructor attaches one tap recognizer per link box to the first two
 * children of that box, so both children respond the same way. Each handler asks DependencyService
 * for the ISocial implementation and calls the matching open method. ImageHelper.SetLogo fills
 * Logo, and OnSizeAllocated sets the widths and the bottom area's height once, from the first size
 * the page gets.
 */
using System;
using App2Win_2.CustomControls;
using App2Win_2.Helpers;
using App2Win_2.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App2Win_2.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeDescriptive : ContentPage
    {

        /// <summary>
        /// Guards the one-time sizing in OnSizeAllocated, so later size changes do not reapply it.
        /// </summary>
        bool _drawed = false;
        


        //===============================================================================================
        //=====================================================================================   PAGE CTOR
        //===============================================================================================
        public HomeDescriptive()
        {
            InitializeComponent();

            var tapGestureRecognizerFb = new TapGestureRecognizer();

            tapGestureRecognizerFb.Tapped += (s, e) => { OpenFacebook(); };

            // The same recognizer instance is added to both children. Children[0] and Children[1]
            // must exist, or the indexer throws.
            boxFacebook.Children[0].GestureRecognizers.Add(tapGestureRecognizerFb);
            boxFacebook.Children[1].GestureRecognizers.Add(tapGestureRecognizerFb);



            var tapGestureRecognizerYou = new TapGestureRecognizer();

            tapGestureRecognizerYou.Tapped += (s, e) => { OpenYoutube(); };

            boxYoutube.Children[0].GestureRecognizers.Add(tapGestureRecognizerYou);
            boxYoutube.Children[1].GestureRecognizers.Add(tapGestureRecognizerYou);

            

            var tapGestureRecognizerWeb = new TapGestureRecognizer();

            tapGestureRecognizerWeb.Tapped += (s, e) => { OpenWebsite(); };

            boxWebsite.Children[0].GestureRecognizers.Add(tapGestureRecognizerWeb);
            boxWebsite.Children[1].GestureRecognizers.Add(tapGestureRecognizerWeb);



            ImageHelper.SetLogo(this, Logo);
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Removes this page's subscription to the "LogoReady" message for sender type
            // System.Object. The type argument has to match the one used when subscribing for the
            // removal to take effect.
            MessagingCenter.Unsubscribe<System.Object>(this, "LogoReady");
        }





        //===============================================================================================
        //===========================================================================================   CTA
        //===============================================================================================
        void OpenWebsite()
        {
            // DependencyService.Get returns the platform implementation registered for ISocial, so
            // what opening does is decided per platform.
            Xamarin.Forms.DependencyService.Get<ISocial>().OpenWebsite();
        }


        void OpenYoutube()
        {
            Xamarin.Forms.DependencyService.Get<ISocial>().OpenYoutube();
        }


        void OpenFacebook()
        {
            Xamarin.Forms.DependencyService.Get<ISocial>().OpenFacebook();
        }




        async void OnPlayNow(object sender, System.EventArgs args)
        {
            // Pushes the login page on top, so going back returns to this page.
            await Navigation.PushAsync(new LoginPhoneNumberPage());
        }




        //===============================================================================================
        //=======================================================================================   HANDLE
        //===============================================================================================

        //== SIZECHANGE =======================================================
        protected override void OnSizeAllocated(double width, double height)
        {
            if (_drawed == false)
            {
                _drawed = true;

                Logo.WidthRequest = width;

                // The three icons get a fixed 40 whatever the page width.
                facebookIconImage.WidthRequest = 40;
                youtubeIconImage.WidthRequest = 40;
                websiteIconImage.WidthRequest = 40;

                // Dividing by 10 and then multiplying by 3 gives 30 percent: a height of 640 gives
                // 192.
                BottomRelative.HeightRequest = height / 10 * 3;

                // Leaves 20 on each side of the play button.
                buttonPlayNow.WidthRequest = width - 40;
            }

            base.OnSizeAllocated(width, height);
        }
    }
}
