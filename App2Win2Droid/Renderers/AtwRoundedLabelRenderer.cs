/*
 * Gives the native control of a Xamarin.Forms view the rounded background drawable on every
 * element change. It does nothing while no native control exists.
 */
using Android.Graphics;
using Android.Util;
using Android.Widget;
using App2Win_2.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

namespace App2Win_2.Droid.Renderers
{
    class AtwRoundedLabelRenderer : ViewRenderer
    {
        public AtwRoundedLabelRenderer()
        : base()
        { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            if (this.Control != null)
                this.Control.SetBackgroundResource(Resource.Drawable.rounded_edittext);
        }

    }
}
