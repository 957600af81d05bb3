/*
 * Offers two ways to submit a customer code, pushing either a new QrCodeScanner or a new
 * ManualErogationCode. On the first layout it stretches both buttons to the page width.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using App2Win_2.Helpers;
using App2Win_2.Interfaces;
using App2Win_2.CustomControls;
using Xamarin.Forms.Internals;
using Plugin.Connectivity;

namespace App2Win_2.PagesShopper
{
    public partial class SelectorPage : ContentPage
    {
        /// <summary>
        /// Ensures the buttons' width requests are set only on the first size allocation, not on
        /// later relayouts.
        /// </summary>
        bool _drawed = false;
        public SelectorPage()
        {
            InitializeComponent();
        }

        async void OnButtonQrScan(object sender, EventArgs args)
        {
            // A fresh scanner page is created on each tap, so no camera state carries over from an
            // earlier visit.
            await Navigation.PushAsync(new QrCodeScanner());
        }

        async void OnButtonManualCode(object sender, EventArgs args)
        {
            await Navigation.PushAsync(new ManualErogationCode());
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            if (!_drawed)
            {
                _drawed = true;
                ButtonManualCode.WidthRequest = width;
                ButtonQrScan.WidthRequest = width;
            }

            base.OnSizeAllocated(width, height);
        }

    }
}
