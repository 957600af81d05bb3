using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using App2Win_2.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

namespace App2Win_2.Droid.Renderers
{
    public class AtwRoundedEntryRenderer : EntryRenderer
    {
        public AtwRoundedEntryRenderer()
        : base()
        {}

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);            

            // Runs on every element change, not only on first attach. Control is null while no
            // element has been set.
            if (this.Control != null)
                this.Control.SetBackgroundResource(Resource.Drawable.rounded_edittext);            
        }
    }
}
