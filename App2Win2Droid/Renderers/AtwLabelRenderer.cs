/*
 * Styles AtwLabel text on Android when the renderer first gets an element. It picks a typeface
 * from the main activity's resource cache by the label's FontFace string, and it adds the rounded
 * background drawable when IsBorder is set. The font step is skipped if there is no new element,
 * current activity or cache. It is logged and skipped if the bold typeface is not loaded.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using App2Win_2.CustomControls;
using App2Win_2.Droid;
using Plugin.CurrentActivity;

using Xamarin.Forms.Platform.Android;

using App2WinRenderers = App2Win_2.Droid.Renderers;

[assembly: Xamarin.Forms.ExportRenderer(typeof(AtwLabel), typeof(App2WinRenderers.AtwLabelRenderer))]
namespace App2Win_2.Droid.Renderers
{
    class AtwLabelRenderer : LabelRenderer
    {
        public AtwLabelRenderer()
            : base()
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            if (e == null)
                return;

            if (e.OldElement == null)
            {
                SetFont(e);

                // This check runs after SetFont and does not depend on it, so a label whose font
                // step returned early still gets its border.
                if (e.NewElement != null && ((e.NewElement as AtwLabel).IsBorder))
                    this.Control.SetBackgroundResource(Resource.Drawable.rounded_edittext);
            }
        }
        private void SetFont(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            if (e.NewElement == null)
                return;

            if (CrossCurrentActivity.Current.Activity == null)
                return;

            var atwLabel = e.NewElement as AtwLabel;

            var mainActivity = CrossCurrentActivity.Current.Activity as MainActivity;
            if (mainActivity.Cache == null)
                return;

            if (mainActivity.Cache.BariolBold == null)
            {
                Log.Error(MainActivity.TAG, "Fonts are not initialized");
                return;
            }

            // FontFace must match a case exactly, including letter case. Any other value, such as
            // "bariolbold", is logged and the label keeps its current typeface.
            switch (atwLabel.FontFace)
            {
                case "BariolRegular":
                    Control.Typeface = mainActivity.Cache.BariolRegular;
                    break;
                case "BariolBold":
                    Control.Typeface = mainActivity.Cache.BariolBold;
                    break;
                default:
                    Log.Error(MainActivity.TAG, "Font not found " + atwLabel.FontFace);
                    break;
            }
        }
    }
}
