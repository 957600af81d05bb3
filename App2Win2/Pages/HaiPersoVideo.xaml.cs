/*
 * Handles the end of a video: on completion it opens HaiPersoCta, and on error it falls back to
 * HaiPerso.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;

namespace App2Win_2.Pages
{
    public partial class HaiPersoVideo : ContentPage
    {
        public HaiPersoVideo()
        {
            InitializeComponent();
        }

        async void VideoComplete(object arg1, EventArgs arg2)
        {
            // Completion stores true and error stores false, so the setting holds the outcome of
            // the last playback.
            A2WSettings.SetVideoIsWorking(true);
            await Navigation.PushAsync(new HaiPersoCta());
            Navigation.RemoveAllIntermediates();
        }
        async void VideoError(object arg1, EventArgs arg2)
        {
            A2WSettings.SetVideoIsWorking(false);
            await Navigation.PushAsync(new HaiPerso());
            Navigation.RemoveAllIntermediates();
        }
    }
}
