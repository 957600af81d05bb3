/*
 * Handles the end of a video: on completion it leads to ShowDiscount, and on error it falls back
 * to HaiVinto. Both paths record the playback outcome in A2WSettings first.
 */
using System;
using App2Win_2.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using App2Win_2.CustomControls;

namespace App2Win_2.Pages
{
    public partial class HaiVintoVideo3 : ContentPage
    {
        AtwVideoView videoPlayer;

        public HaiVintoVideo3()
        {
            InitializeComponent();
        }

        async void VideoComplete(object arg1, EventArgs arg2)
        {
            A2WSettings.SetVideoIsWorking(true);
            // An incomplete profile goes through FillProfile first, with ShowDiscount set as its
            // After page; otherwise ShowDiscount is pushed directly.
            if (!A2WSettings.IsProfileCompleted())
            {
                FillProfile next = new FillProfile();
                next.After = new ShowDiscount(null);
                await Navigation.PushAsync(next);
            }
            else {
                await Navigation.PushAsync(new ShowDiscount(null));
            }
            // Runs after either push, once the awaited navigation has finished.
            Navigation.RemoveAllIntermediates();
        }
        async void VideoError(object arg1, EventArgs arg2)
        {
            A2WSettings.SetVideoIsWorking(false);
            await Navigation.PushAsync(new HaiVinto());
            Navigation.RemoveAllIntermediates();
        }
    }
}
