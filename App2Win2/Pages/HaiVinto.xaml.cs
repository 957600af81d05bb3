/*
 * Shows a full-screen logo, then after Constants.VIDEO_FALLBACK_TIME seconds moves on to
 * ShowDiscount. When the profile is not yet complete, it goes through FillProfile first.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;

namespace App2Win_2.Pages
{
    public partial class HaiVinto : ContentPage
    {
        bool _drawed;

        public HaiVinto()
        {
            InitializeComponent();

            // The callback returns false, so it runs once.
            Device.StartTimer(new TimeSpan(0, 0, Constants.VIDEO_FALLBACK_TIME), delegate
            {
                GoNextPage();
                return false;
            });
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                _drawed = true;

                logo.HeightRequest = height;
                logo.WidthRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }

        async void GoNextPage()
        {
            // FillProfile's After property makes it push the same kind of ShowDiscount page after
            // a successful registration, so both routes end on the discount screen.
            if (!A2WSettings.IsProfileCompleted())
            {
                await Navigation.PushAsync(new FillProfile()
                {
                    After = new ShowDiscount(null)
                });
            }
            else
                await Navigation.PushAsync(new ShowDiscount(null));

            this.Navigation.RemoveAllIntermediates();
        }
    }
}
