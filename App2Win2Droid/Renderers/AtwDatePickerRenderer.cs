/*
 * Renders AtwDatePicker on Android as a native date picker with centered text, the rounded
 * background drawable and the regular typeface from the main activity's resource cache. Styling
 * happens only when the renderer first gets an element. The control keeps the platform font if the
 * activity, its cache or the regular typeface is missing. Only the missing typeface is logged.
 */
using Android.Util;
using Android.Views;
using Android.Widget;
using App2Win_2.Droid;
using Plugin.CurrentActivity;

using Xamarin.Forms.Platform.Android;
using App2WinRenderers = App2Win_2.Droid.Renderers;
using Platform = Xamarin.Forms.Platform.Android.Platform;

[assembly: Xamarin.Forms.Dependency(typeof(MainActivity))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(App2Win_2.CustomControls.AtwDatePicker), typeof(App2WinRenderers.AtwDatePickerRenderer))]

namespace App2Win_2.Droid.Renderers
{
    public class AtwDatePickerRenderer : DatePickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);

            if (e == null)
                return;

            // A null OldElement marks the first attach, so later element swaps do not repeat the
            // styling.
            if (e.OldElement == null)
            {
                Control.TextAlignment = TextAlignment.Center;
                Control.Gravity = Android.Views.GravityFlags.CenterHorizontal;
                Control.SetBackgroundResource(Resource.Drawable.rounded_edittext);

                // SET FONT FOR CONTROL
                SetFont(e);
            }
        }

        private void SetFont(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            if (CrossCurrentActivity.Current.Activity == null)
                return;

            var mainActivity = CrossCurrentActivity.Current.Activity as MainActivity;
            if (mainActivity.Cache == null)
                return;

            if (mainActivity.Cache.BariolRegular == null)
            {
                Log.Error(MainActivity.TAG, "Fonts are not initialized");
                return;
            }
            Control.Typeface = mainActivity.Cache.BariolRegular;
        }
    }
}
