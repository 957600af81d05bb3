/*
 * Shows a full-screen logo, then after Constants.VIDEO_FALLBACK_TIME seconds replaces itself with
 * HaiPersoCta.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;

namespace App2Win_2.Pages
{
    public partial class HaiPerso : ContentPage
    {
        bool _drawed;

        public HaiPerso()
        {
            InitializeComponent();

            // The constant is used as seconds, and returning false makes the timer fire only once.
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
            // The next page is pushed before this one is removed, so Back does not return here.
            await Navigation.PushAsync(new HaiPersoCta());
            this.Navigation.RemovePage(this);
        }
    }
}
