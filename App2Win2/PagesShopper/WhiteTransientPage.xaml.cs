/*
 * Routing page shown at start. It asks the REST helper whether a shopper is logged in, pushes
 * SelectorPage or the phone number login page, then removes itself so back navigation never
 * returns to it.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using App2Win_2.CustomControls;
using Newtonsoft.Json;
using App2Win_2.Helpers;
using App2Win_2.Models;
using Acr.Settings;
using Plugin.Connectivity;
using ZXing.Net.Mobile.Forms;
using ZXing.Common;
using ZXing;

namespace App2Win_2.PagesShopper
{
    public partial class WhiteTransientPage : ContentPage
    {

        public WhiteTransientPage()
        {
            InitializeComponent();
            InitMainPage();
        }

        async void InitMainPage()
        {
            ShopperLoggedInApiResult ApiResult = await App.RestHelper.ShopperIsLoggedIn();

            if (ApiResult.Success)
            {
                await Navigation.PushAsync(new SelectorPage());
            }
            else
            {
                await Navigation.PushAsync(new Pages.LoginPhoneNumberPage());
            }

            // Runs only after the push is awaited, so the stack always has a page above this one
            // when it is removed.
            Navigation.RemovePage(this);

        }
    }
}
