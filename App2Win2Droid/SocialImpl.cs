/*
 * Opens the app's social destinations for shared code through the ISocial dependency, each by
 * starting a view intent from the current activity. Facebook first tries a custom-scheme page URI
 * and falls back to the web page on any exception. YouTube first targets the YouTube app package
 * and falls back to an unrestricted intent when no activity handles it. The website opens through
 * any handler, and nothing happens if there is none.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using App2Win_2.Interfaces;
using Java.Lang;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(App2Win_2.Droid.SocialImpl))]

namespace App2Win_2.Droid
{
    public class SocialImpl : Java.Lang.Object, ISocial
    {
        public void OpenFacebook()
        {
            Intent facebookIntent;
            try
            {
                var uri = Android.Net.Uri.Parse($"fb://page/{Constants.SOCIAL_FACEBOOK_ID}");
                facebookIntent = new Intent(Intent.ActionView, uri);
                CrossCurrentActivity.Current.Activity.StartActivity(facebookIntent);
            }
            catch (System.Exception ex)
            {
                // This is reached when no app handles the custom scheme, which StartActivity
                // reports as an exception. The web address uses the same page ID.
                var url = $"https://www.facebook.com/{Constants.SOCIAL_FACEBOOK_ID}";
                facebookIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                CrossCurrentActivity.Current.Activity.StartActivity(facebookIntent);
            }
        }

        public void OpenWebsite()
        {
            Intent i = null;
            string url = Constants.SOCIAL_WEBSITE_URL;
            try
            {
                i = new Intent(Intent.ActionView);
                i.SetData(Android.Net.Uri.Parse(url));
                CrossCurrentActivity.Current.Activity.StartActivity(i);
            }
            catch (ActivityNotFoundException ex)
            {
            }
        }

        public void OpenYoutube()
        {
            Intent i = null;
            string url = Constants.SOCIAL_YOUTUBE_URL;
            try
            {
                i = new Intent(Intent.ActionView);
                i.SetPackage("com.google.android.youtube");
                i.SetData(Android.Net.Uri.Parse(url));
                CrossCurrentActivity.Current.Activity.StartActivity(i);
            }
            catch (ActivityNotFoundException ex)
            {
                // Without SetPackage, any app or browser that handles the URL may open it.
                i = new Intent(Intent.ActionView);
                i.SetData(Android.Net.Uri.Parse(url));
                CrossCurrentActivity.Current.Activity.StartActivity(i);
            }
        }
    }
}
