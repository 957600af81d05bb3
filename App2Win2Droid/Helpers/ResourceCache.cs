/*
 * Holds typefaces loaded from the app's font assets so renderers can share them. The constructor
 * only keeps the asset manager, and the three typeface properties stay null until Load runs.
 */
using Android.Content.Res;
using Android.Graphics;

namespace App2Win_2.Droid.Helpers
{
    public class ResourceCache
    {
        public AssetManager Assets { get; private set; }
        public Typeface BariolRegular { get; private set; }
        public Typeface BariolBold { get; private set; }
        public Typeface BariolRegularItalic { get; private set; }
        public ResourceCache(AssetManager Assets)
        {
            this.Assets = Assets;
        }

        internal void Load()
        {
            BariolRegular = Typeface.CreateFromAsset(Assets, $"fonts/bariol-regular.otf");
            BariolRegularItalic = Typeface.CreateFromAsset(Assets, $"fonts/bariol-regular-italic.otf");
            BariolBold = Typeface.CreateFromAsset(Assets, $"fonts/bariol-bold.otf");
        }
    }
}
