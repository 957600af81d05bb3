/*
 * Gives AtwEntry fields on Android the rounded background drawable and the regular typeface held
 * in the main activity's resource cache. Both are applied once, when the renderer first gets an
 * element. If the current activity, its cache or the regular typeface is absent, the field keeps
 * the platform font, and only the missing typeface is logged.
 */
using Android.Util;
using Android.Widget;
using App2Win_2.Droid;
using Plugin.CurrentActivity;

using Xamarin.Forms.Platform.Android;
using App2WinRenderers = App2Win_2.Droid.Renderers;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App2Win_2.CustomControls.AtwEntry), typeof(App2WinRenderers.AtwEntryRenderer))]
namespace App2Win_2.Droid.Renderers
{
    class AtwEntryRenderer : EntryRenderer
    {
        public AtwEntryRenderer()
        : base()
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            if (e == null)
                return;

            // OldElement is null only on the first attach.
            if (e.OldElement == null)
            {
                this.Control.SetBackgroundResource(Resource.Drawable.rounded_edittext);
                SetFont(e);
            }
        }

        private void SetFont(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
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
