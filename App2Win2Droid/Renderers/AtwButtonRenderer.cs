/*
 * Gives the custom Android button a rounded drawable background and the bold Bariol typeface from
 * the main activity's font cache. OnElementChanged styles the button once, and SetFont returns
 * early, leaving the default typeface, when no activity, cache or bold face is available yet.
 */
using Android.Util;
using Android.Widget;
using App2Win_2.Droid;
using Plugin.CurrentActivity;

using Xamarin.Forms.Platform.Android;
using App2WinRenderers = App2Win_2.Droid.Renderers;

[assembly: Xamarin.Forms.ExportRenderer(typeof(App2Win_2.CustomControls.AtwButton), typeof(App2WinRenderers.AtwButtonRenderer))]
namespace App2Win_2.Droid.Renderers
{
    class AtwButtonRenderer : ButtonRenderer
    {
        public AtwButtonRenderer()
          : base()
        { }        

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            // The base call creates the native Control, so it must run before the styling below
            // touches Control.
            base.OnElementChanged(e);

            if (e == null)
                return;

            // Background and font are applied only on first attach, not when the renderer is
            // reused.
            if (e.OldElement == null)
            {
                this.Control.SetBackgroundResource(Resource.Drawable.rounded_button);
                SetFont(e);
            }
        }

        private void SetFont(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            // The background is already set by now, so any early return here changes only the
            // button's text face.
            if (CrossCurrentActivity.Current.Activity == null)
                return;

            var mainActivity = CrossCurrentActivity.Current.Activity as MainActivity;
            if (mainActivity.Cache == null)
                return;

            // BariolBold is loaded last in ResourceCache.Load, so non-null means every face was
            // assigned.
            if (mainActivity.Cache.BariolBold == null)
            {
                Log.Error(MainActivity.TAG, "Fonts are not initialized");
                return;
            }
            Control.Typeface = mainActivity.Cache.BariolBold;
        }
    }
}
